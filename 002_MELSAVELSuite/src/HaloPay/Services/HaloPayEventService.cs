using MELSAVEL.Suite.Services;

namespace HaloPay.Services
{
    public static class HaloPayEventService
    {
        /// <summary>Loads HaloPay's settings and passes its socket warnings on to them.</summary>
        public static void Start()
        {
            SettingsService.RefreshStatus();
            SettingsService.RefreshSettings();
            ModuleEvents.RelayCount("HaloPay.ToReconcile", count => HaloPaySettings.status.ToReconcile = count);
        }
    }
}
