using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.Services;
using RestSharp;

namespace ZephyrClaims
{
    /// <summary>The chemist's ZephyrClaims settings, shared by every window.</summary>
    public class ZephyrSettings
    {
        public static ZephyrSettings Current { get; private set; } = new ZephyrSettings();

        /// <summary>The chemist's provider number on workers' compensation and MVIT claims.</summary>
        public string ProviderNumber { get; set; }

        /// <summary>Reloads the settings from the backend.</summary>
        public static void Refresh() =>
            Current = ApiService.Select<ZephyrSettings>(Method.Get, ZephyrClaimsCalls.Settings) ?? new ZephyrSettings();
    }
}
