using MELSAVEL.Common.SharedUI.Models;
using MELSAVEL.Suite.Services;

namespace ZephyrClaims.Services
{
    public static class ZephyrEventService
    {
        /// <summary>Loads ZephyrClaims' settings and passes its socket warnings on to its tile.</summary>
        public static void Start()
        {
            ZephyrSettings.Refresh();
            ModuleEvents.RelayCount("ZephyrClaims.ClaimWarning", count => PHAppTiles.Zephyr?.OnEventReceived_UpdateWarning(null, count));
        }
    }
}
