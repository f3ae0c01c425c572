using HaloPay;
using MELSAVEL.Suite.Services;

namespace HaloText.Services
{
    public static class HaloTextEventService
    {
        /// <summary>Loads HaloText's settings and passes its socket warnings on to them.</summary>
        public static void Start()
        {
            SettingsService.Refresh();
            ModuleEvents.RelayCount("HaloText.SMSWarning", count => HaloTextSettings.current.SMSWarning = count);
        }
    }
}
