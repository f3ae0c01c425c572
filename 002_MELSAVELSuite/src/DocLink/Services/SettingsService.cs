using MELSAVEL.Common.SharedUI.Services;
using RestSharp;

namespace DocLink.Services
{
    public static class SettingsService
    {
        internal const string Warnings = "DocLink/Warnings";

        /// <summary>Reloads DocLink's warnings from the backend.</summary>
        public static void Refresh() =>
            DocLinkSettings.docLinkWarnings.SupportWarning = ApiService.Select<DocLinkWarnings>(Method.Get, Warnings)?.SupportWarning ?? 0;
    }
}
