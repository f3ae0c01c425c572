using System;

namespace HaloPay
{
    /// <summary>HaloText's SMS warning, one instance shared by every window.</summary>
    public class HaloTextSettings
    {
        private int smsWarning;

        public static HaloTextSettings current { get; } = new HaloTextSettings();

        public event EventHandler<int> SMSWarningUpdated;

        /// <summary>Unread SMS replies; setting it tells the subscribers.</summary>
        public int SMSWarning
        {
            get => smsWarning;
            set
            {
                smsWarning = value;
                SMSWarningUpdated?.Invoke(this, value);
            }
        }
    }
}
