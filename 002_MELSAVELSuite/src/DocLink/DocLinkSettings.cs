using System;

namespace DocLink
{
    /// <summary>DocLink's settings, one instance shared by every window.</summary>
    public static class DocLinkSettings
    {
        public static DocLinkWarnings docLinkWarnings { get; } = new DocLinkWarnings();
    }

    /// <summary>The DocLink counts the tile shows as its warning.</summary>
    public class DocLinkWarnings
    {
        private int supportWarning;

        public event EventHandler<int> SupportWarningUpdated;

        /// <summary>Unread HubMed support replies; setting it tells the subscribers.</summary>
        public int SupportWarning
        {
            get => supportWarning;
            set
            {
                supportWarning = value;
                SupportWarningUpdated?.Invoke(this, value);
            }
        }
    }
}
