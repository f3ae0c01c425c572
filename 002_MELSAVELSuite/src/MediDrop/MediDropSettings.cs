using System;

namespace MediDrop
{
    /// <summary>MediDrop's driver chat warning, one instance shared by every window.</summary>
    public class MediDropSettings
    {
        private int driverChatWarning;

        public static MediDropSettings Current { get; } = new MediDropSettings();

        public event EventHandler<int> DriverChatWarningUpdated;

        /// <summary>Unread driver chat messages; setting it tells the subscribers.</summary>
        public int DriverChatWarning
        {
            get => driverChatWarning;
            set
            {
                driverChatWarning = value;
                DriverChatWarningUpdated?.Invoke(this, value);
            }
        }
    }
}
