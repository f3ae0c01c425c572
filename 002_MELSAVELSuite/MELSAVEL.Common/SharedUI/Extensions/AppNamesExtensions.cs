/*
 * Decides whether an app counts as active by reading the PHSettings display-icon flag for its
 * tile; the Hub has no flag.
 */
using MELSAVEL.Common.Enums;

namespace MELSAVEL.Common.SharedUI.Extensions
{
    public static class AppNamesExtensions
    {
        /// <summary>
        /// An app is active when the chemist's settings show its tile; the Hub always is.
        /// </summary>
        public static bool IsActive(this AppNames app)
        {
            // Each app maps to one PHSettings flag, read on every call, so the answer follows
            // whatever the settings hold at that moment.
            switch (app)
            {
                case AppNames.Hub: return true;
                case AppNames.Quda: return PHSettings.QudaDisplayIcon;
                case AppNames.DocLink: return PHSettings.DocLinkDisplayIcon;
                case AppNames.HaloText: return PHSettings.HaloTextDisplayIcon;
                case AppNames.HaloPay: return PHSettings.HaloPayDisplayIcon;
                case AppNames.Webbit: return PHSettings.WebbitDisplayIcon;
                case AppNames.WebbitLite: return PHSettings.WebbitLiteDisplayIcon;
                case AppNames.ZephyrClaims: return PHSettings.ZephyrDisplayIcon;
                case AppNames.MediDrop: return PHSettings.MediDropDisplayIcon;
                case AppNames.HaloExpire: return PHSettings.HaloExpireDisplayIcon;
                case AppNames.HaloHire: return PHSettings.HaloHireDisplayIcon;
                case AppNames.MedSync: return PHSettings.MedSyncDisplayIcon;
                case AppNames.ChemLink: return PHSettings.ChemLinkDisplayIcon;
                // Any AppNames value without a case here reads as inactive, so a newly added app
                // stays hidden until it gets a case.
                default: return false;
            }
        }
    }
}
