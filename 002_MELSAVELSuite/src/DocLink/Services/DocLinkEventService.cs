using MELSAVEL.Suite.Services;

namespace DocLink.Services
{
    public static class DocLinkEventService
    {
        /// <summary>Loads DocLink's settings and passes its socket warnings on to them.</summary>
        public static void Start()
        {
            SettingsService.Refresh();
            ModuleEvents.RelayCount("DocLink.SupportWarning", count => DocLinkSettings.docLinkWarnings.SupportWarning = count);
        }
    }
}
