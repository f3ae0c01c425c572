/*
 * Reloads the SMS warning count into the shared HaloTextSettings. A null response sets zero, and
 * the setter notifies subscribers either way.
 */
using HaloPay;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.Services;
using RestSharp;

namespace HaloText.Services
{
    public static class SettingsService
    {
        /// <summary>Reloads HaloText's SMS warning from the backend.</summary>
        public static void Refresh() =>
            HaloTextSettings.current.SMSWarning = ApiService.Select<HaloTextSettings>(Method.Get, HaloTextCalls.Settings)?.SMSWarning ?? 0;
    }
}
