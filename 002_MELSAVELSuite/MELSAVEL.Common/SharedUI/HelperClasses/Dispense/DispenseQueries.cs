using MELSAVEL.Common.Integration.Dispense;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI.ViewModels;
using MELSAVEL.IOC.Autofac;

namespace MELSAVEL.Common.SharedUI.HelperClasses.Dispense
{
    public static class DispenseQueries
    {
        /// <summary>
        /// The provider for the chemist's configured dispense type, resolved anew each time; null for None.
        /// </summary>
        internal static ISqlDispenseProvider CurrentProvider() =>
            PHSettings.current.dispenseConnectionInfo.dispenseType == DispenseProviderIDs.None
                ? null
                : AutofacServiceLocator.Instance.Resolve<IDispenseProvider>() as ISqlDispenseProvider;

        public static DispenseConnectionResult checkDispenseConnection() => checkDispenseConnection(CurrentProvider());

        /// <summary>
        /// Tries the provider's dispense and POS databases; no provider means neither is connected.
        /// Records the dispense state for the screens that read PHLocalSettings.dispenseConnected.
        /// </summary>
        public static DispenseConnectionResult checkDispenseConnection(IDispenseProvider provider)
        {
            var sqlProvider = provider as ISqlDispenseProvider;
            bool dispense = sqlProvider != null && sqlProvider.IsDispenseConnected();
            bool pos = sqlProvider != null && sqlProvider.IsPOSConnected();
            PHLocalSettings.dispenseConnected = dispense;
            return new DispenseConnectionResult(dispense, pos);
        }

        /// <summary>
        /// Scanned script barcodes carry surrounding spaces and the '*' start/stop marks of Code 39.
        /// </summary>
        public static string FixDispenseScriptNumber(string scriptNumber) => (scriptNumber ?? string.Empty).Trim().Trim('*').Trim();

        /// <summary>
        /// Looks the script up in the configured dispense system; null when there is none or the
        /// script is not found. requireMobile keeps only scripts whose customer has a mobile number
        /// (for SMS); fixNumber normalises the scanned number first.
        /// </summary>
        public static ScriptData GetScriptData(string scriptNumber, bool requireMobile, bool fixNumber)
        {
            var provider = CurrentProvider();
            if (provider == null) return null;
            return provider.GetScriptData(fixNumber ? FixDispenseScriptNumber(scriptNumber) : scriptNumber, requireMobile);
        }

        /// <summary>The customer's record in the configured dispense system; null when there is none or it is not found.</summary>
        public static CustomerViewModel GetCustomer(int dispenseCustomerID) => CurrentProvider()?.GetCustomer(dispenseCustomerID);
    }
}
