using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.Services;
using RestSharp;

namespace HaloPay.Services
{
    public static class SettingsService
    {
        /// <summary>Reloads the count of payments to reconcile from the backend.</summary>
        public static void RefreshStatus() =>
            HaloPaySettings.status.ToReconcile = ApiService.Select<HaloPaySettings>(Method.Get, HaloPayCalls.Status)?.ToReconcile ?? 0;

        /// <summary>Reloads the chemist's HaloPay settings from the backend.</summary>
        public static void RefreshSettings() =>
            HaloPaySettings.current = ApiService.Select<HaloPaySettings>(Method.Get, HaloPayCalls.Settings) ?? new HaloPaySettings();
    }
}
