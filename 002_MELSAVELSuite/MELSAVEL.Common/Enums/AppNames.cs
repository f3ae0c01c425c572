using System.ComponentModel;

namespace MELSAVEL.Common.Enums
{
    /// <summary>The hub's apps; the values are the app IDs the backend uses (e.g. a course's AppID).</summary>
    public enum AppNames
    {
        None,
        Hub,
        Quda,
        DocLink,
        HaloText,
        HaloPay,
        Webbit,
        [Description("Webbit Lite")] WebbitLite,
        [Description("Zephyr Claims")] ZephyrClaims,
        MediDrop,
        HaloExpire,
        HaloHire,
        MedSync,
        ChemLink
    }

    public static class AppNameConverter
    {
        /// <summary>
        /// One distinct letter per app; the letters of the running apps make up
        /// PHLocalSettings.RegistryLevel.UpdateCode. None has no letter.
        /// </summary>
        public static string GetAppLetter(AppNames app)
        {
            switch (app)
            {
                case AppNames.Hub: return "H";
                case AppNames.Quda: return "Q";
                case AppNames.DocLink: return "D";
                case AppNames.HaloText: return "T";
                case AppNames.HaloPay: return "P";
                case AppNames.Webbit: return "W";
                case AppNames.WebbitLite: return "L";
                case AppNames.ZephyrClaims: return "Z";
                case AppNames.MediDrop: return "M";
                case AppNames.HaloExpire: return "E";
                case AppNames.HaloHire: return "R";
                case AppNames.MedSync: return "S";
                case AppNames.ChemLink: return "C";
                default: return string.Empty;
            }
        }
    }
}
