using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Integration.Dispense;
using MELSAVEL.Common.Models;
using System.Collections.Generic;

namespace MELSAVEL.Common
{
    /// <summary>
    /// The signed-in chemist's data, as loaded from the backend (ChemistServices.RefreshChemistData
    /// fills current), and the app flags derived from it. Every flag reads current, so a refresh
    /// changes them all at once.
    /// </summary>
    public static class PHSettings
    {
        public static PHSettingsData current { get; set; }

        /// <summary>The app whose dashboard the main window shows; Hub for the settings dashboard.</summary>
        public static AppNames displayedApp { get; set; }

        private static ChemistProfile profile => current?.chemistProfile;

        /// <summary>
        /// True when the chemist's profile opens this app's dashboard as its web app rather than the
        /// native screen (ChemistProfile.WebUIApps).
        /// </summary>
        public static bool UseWebUI(AppNames app) => profile?.WebUIApps?.Contains(app) == true;

        /// <summary>The hub's own settings dashboard is the web app when the profile lists Hub.</summary>
        public static bool UseWebUI_Settings => UseWebUI(AppNames.Hub);

        public static bool QudaDisplayIcon => profile?.UseQuda == true;
        public static bool DocLinkDisplayIcon => profile?.UseDocLink == true;
        public static bool HaloTextDisplayIcon => profile?.UseHaloText == true;
        // HaloPay is enabled by the payment provider, as its tile is (AppInitiatorService).
        public static bool HaloPayDisplayIcon => profile != null && profile.HaloPayProvider != PaymentProvider.None;
        public static bool WebbitDisplayIcon => profile?.UseWebbit == true;
        public static bool WebbitLiteDisplayIcon => profile?.UseWebbitLite == true;
        public static bool ZephyrDisplayIcon => profile?.UseZephyr == true;
        public static bool MediDropDisplayIcon => profile?.UseMediDrop == true;
        public static bool HaloExpireDisplayIcon => profile?.UseHaloExpire == true;
        public static bool HaloHireDisplayIcon => profile?.UseHaloHire == true;
        public static bool MedSyncDisplayIcon => profile?.UseMedSync == true;
        public static bool ChemLinkDisplayIcon => profile?.UseChemLink == true;
    }

    public class PHSettingsData
    {
        public ChemistProfile chemistProfile { get; set; } = new ChemistProfile();
        public DispenseConnectionInfo dispenseConnectionInfo { get; set; } = new DispenseConnectionInfo();
        public List<Staff> staffData { get; set; } = new List<Staff>();
    }

    /// <summary>
    /// The chemist's profile. The Use... flags follow the chemist's subscriptions and profile as the
    /// backend reports them; the other fields are what the profile page edits.
    /// </summary>
    public class ChemistProfile
    {
        public string chemistName { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string address { get; set; }
        public string suburb { get; set; }
        public string postcode { get; set; }
        public string state { get; set; }
        public string chemSMSName { get; set; }
        public ThemeEnum theme { get; set; }
        public int NotificationWaitTime { get; set; }
        public bool allowSMSResponse { get; set; }
        public string GooglePlaceID { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string VerifiedFullAddress { get; set; }
        public string GoogleReviewLink { get; set; }
        public string SMSDedicatedNumber { get; set; }
        public bool emailValidated { get; set; }
        public bool IsManualInvoice { get; set; }
        public PaymentProvider HaloPayProvider { get; set; }

        public bool UseQuda { get; set; }
        public bool UseDocLink { get; set; }
        public bool UseHaloText { get; set; }
        public bool UseWebbit { get; set; }
        public bool UseWebbitLite { get; set; }
        public bool UseZephyr { get; set; }
        public bool UseMediDrop { get; set; }
        public bool UseHaloExpire { get; set; }
        public bool UseHaloHire { get; set; }
        public bool UseMedSync { get; set; }
        public bool UseChemLink { get; set; }
        public bool UseCherub { get; set; }
        public bool UseWS { get; set; }
        public bool UseHalaxy { get; set; }
        public bool UseLRNRX { get; set; }
        public bool AllowHotfix { get; set; }

        /// <summary>Apps whose dashboards open as web apps; Hub stands for the settings dashboard.</summary>
        public List<AppNames> WebUIApps { get; set; } = new List<AppNames>();
    }

    public class DispenseConnectionInfo
    {
        public DispenseProviderIDs dispenseType { get; set; }
        public DispenseLoginDetails CurrentLoginDetails { get; set; } = new DispenseLoginDetails();
        public string dispenseServiceSettingsJson { get; set; }
    }

    public class DispenseLoginDetails
    {
        public string dbUser { get; set; }
        public string dbPass { get; set; }
        public string dbTestPass { get; set; }
    }

}
