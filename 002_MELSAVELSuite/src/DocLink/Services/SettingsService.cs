/*
 * Sets the shared support-warning count from the backend. A failed call sets it to 0, which still
 * notifies subscribers.
 */
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.Services;
using RestSharp;

namespace DocLink.Services
{
    public static class SettingsService
    {
        /// <summary>Reloads DocLink's warnings from the backend.</summary>
        public static void Refresh() =>
            DocLinkSettings.docLinkWarnings.SupportWarning = ApiService.Select<DocLinkWarnings>(Method.Get, DocLinkCalls.Warnings)?.SupportWarning ?? 0;
    }
}
