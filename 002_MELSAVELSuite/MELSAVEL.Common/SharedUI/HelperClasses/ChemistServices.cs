using System;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Integration.Dispense;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Models.Requests;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI.HelperClasses.Dispense;
using MELSAVEL.Common.SharedUI.Services;
using RestSharp;

namespace MELSAVEL.Common.SharedUI.HelperClasses
{
    public static class ChemistServices
    {
        /// <summary>Loads the dispense system's database login into PHSettings.current (the hub sets it to SuiteClasses.getDispenseConfigs).</summary>
        public static Action<DispenseProviderIDs> LoadDispenseLogin { get; set; }

        // The account whose data PHSettings.current holds.
        private static string loadedAccountKey;

        /// <summary>
        /// Loads the chemist's data into PHSettings.current: profile (with the app flags that follow
        /// the subscriptions), staff and dispense connection info. The dispense system's login
        /// details are loaded, and the dispense provider takes the site settings, when forceLoad is set
        /// or the active account (store) or its dispense system changed; otherwise the cached ones are
        /// kept. A failed load throws when forced or nothing is loaded yet, else the current data stays.
        /// </summary>
        public static void RefreshChemistData(bool forceLoad = true)
        {
            var previous = PHSettings.current;
            var data = ApiService.Select<PHSettingsData>(Method.Get, Chemist.GetChemistData);
            if (data?.chemistProfile == null || data.dispenseConnectionInfo == null)
            {
                if (forceLoad || previous == null) throw new InvalidOperationException("The chemist's data could not be loaded.");
                AppLogger.Warning("Chemist data refresh failed; keeping the current data");
                return;
            }
            var info = data.dispenseConnectionInfo;
            var oldInfo = previous?.dispenseConnectionInfo;
            // The dispense database login is loaded apart (LoadDispenseLogin); an unforced refresh of the
            // same store keeps the one already loaded while the dispense system stays the same.
            bool reloadLogin = forceLoad || loadedAccountKey != AccountContext.CurrentAccountKey || oldInfo?.CurrentLoginDetails == null || oldInfo.dispenseType != info.dispenseType;
            if (!reloadLogin)
            {
                info.CurrentLoginDetails = oldInfo.CurrentLoginDetails;
                if (string.IsNullOrEmpty(info.dispenseServiceSettingsJson)) info.dispenseServiceSettingsJson = oldInfo.dispenseServiceSettingsJson;
            }
            if (data.staffData == null) data.staffData = new System.Collections.Generic.List<Staff>();
            PHSettings.current = data;
            loadedAccountKey = AccountContext.CurrentAccountKey;
            PHLocalSettings.RegistryLevel.Theme = data.chemistProfile.theme;   // the theme ThemeLoader and the loading screen read
            if (!reloadLogin) return;
            LoadDispenseLogin?.Invoke(info.dispenseType);
            // The providers are single instances: the active one takes this store's site settings.
            DispenseQueries.CurrentProvider()?.UpdateSiteSettings(info.dispenseServiceSettingsJson);
        }

        /// <summary>Saves the verified (Google) address of the pharmacy; throws when the backend refuses.</summary>
        public static void AddressVerification(ChemistVerifiedAddress_Update request)
        {
            var result = ApiService.Update(Chemist.AddressVerification, request);
            if (!result.result) throw new InvalidOperationException("Address verification was not saved: " + result.message);
        }
    }
}
