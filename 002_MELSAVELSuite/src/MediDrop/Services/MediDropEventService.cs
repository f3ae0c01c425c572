/*
 * Seeds MediDrop's shared driver chat warning from the backend, using zero when the response is
 * null. Each later socket warning event then overwrites it with its count.
 */
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Suite.Services;
using RestSharp;

namespace MediDrop.Services
{
    public static class MediDropEventService
    {
        /// <summary>Loads MediDrop's settings and passes its socket warnings on to them.</summary>
        public static void Start()
        {
            MediDropSettings.Current.DriverChatWarning = ApiService.Select<MediDropSettings>(Method.Get, MediDropCalls.Settings)?.DriverChatWarning ?? 0;
            ModuleEvents.RelayCount("MediDrop.DriverChatWarning", count => MediDropSettings.Current.DriverChatWarning = count);
        }
    }
}
