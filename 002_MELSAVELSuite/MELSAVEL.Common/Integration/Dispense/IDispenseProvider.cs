namespace MELSAVEL.Common.Integration.Dispense
{
    /// <summary>
    /// One dispense system, holding the chemist's site settings for it.
    /// </summary>
    public interface IDispenseProvider
    {
        DispenseProviderIDs DispenseProviderID { get; }
        IDispenseSiteSettings SiteSettings { get; }

        /// <summary>
        /// Replaces the site settings with the ones in the JSON; an empty string resets them.
        /// </summary>
        void UpdateSiteSettings(string siteSettingsJson);
    }
}
