using MELSAVEL.Common.Enums;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace MELSAVEL.Common.Settings
{
    /// <summary>
    /// The terminal's settings, each a value under HKCU\SOFTWARE\CylaNex named after its property;
    /// an absent value reads as its default. Every read and write goes to the registry.
    /// </summary>
    public class RegistryLevelSettings
    {
        private readonly RegistryStore _store = new RegistryStore();

        private bool GetBool(bool defaultValue = false, [CallerMemberName] string name = null) => _store.Get(name, defaultValue);
        private string GetString(string defaultValue = "", [CallerMemberName] string name = null) => _store.Get(name, defaultValue);
        private void Set(object value, [CallerMemberName] string name = null) => _store.Set(name, value);

        /// <summary>The backend's base address; the default is the stand-in backend's own address.</summary>
        public string ApiBaseUrl { get => GetString("http://localhost:5080/"); set => Set(value); }

        /// <summary>The web apps' base address; ApiBaseUrl while it is absent or empty.</summary>
        public string WebAppUrl
        {
            get
            {
                var url = GetString();
                return url.Length == 0 ? ApiBaseUrl : url;
            }
            set => Set(value);
        }

        /// <summary>Set when the user signed in with "remember me": the next start signs in from the token store.</summary>
        public bool autoLogin { get => GetBool(); set => Set(value); }
        public bool isLowRes { get => GetBool(); set => Set(value); }
        public bool isDebug => GetBool();
        public bool isSandbox => GetBool();
        public bool AllowDemoReset => GetBool();

        /// <summary>One letter per running app (AppNameConverter), in tile order.</summary>
        public string UpdateCode { get => GetString(); set => Set(value); }
        public AppNames StartupApp { get => _store.Get(nameof(StartupApp), AppNames.Hub); set => Set(value); }
        public WebbitStartupMenu StartupMenu { get => _store.Get(nameof(StartupMenu), WebbitStartupMenu.Dashboard); set => Set(value); }
        public ThemeEnum Theme { get => _store.Get(nameof(Theme), ThemeEnum.None); set => Set(value); }

        /// <summary>The installed version, written by HaloPatch; the running hub's version until then.</summary>
        public string Version => GetString(Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? string.Empty);

        /// <summary>The terminal activation code, kept once a login with it succeeds.</summary>
        public string TAC { get => GetString(); set => Set(value); }
        public bool ManualUpdates { get => GetBool(); set => Set(value); }
        public bool initConfig { get => GetBool(); set => Set(value); }
        public bool showChangeLog { get => GetBool(); set => Set(value); }
        public bool EnableLogging { get => GetBool(); set => Set(value); }

        /// <summary>Set while a newer version the user declined waits (the main window then shows its Update button); ForceUpdateChanged is raised when the value changes.</summary>
        public bool ForceUpdate
        {
            get => GetBool();
            set
            {
                if (ForceUpdate == value) return;
                Set(value);
                ForceUpdateChanged?.Invoke();
            }
        }
        public event Action ForceUpdateChanged;

        public bool PopOutHaloPay { get => GetBool(); set => Set(value); }
        public bool PopOutSMS { get => GetBool(); set => Set(value); }
        public bool PopOutOrder { get => GetBool(); set => Set(value); }
        public string A4Printer { get => GetString(); set => Set(value); }
        public string LabelPrinter { get => GetString(); set => Set(value); }
        public bool playAudio { get => GetBool(true); set => Set(value); }
        public bool speedScanOrder { get => GetBool(); set => Set(value); }
        public bool speedScanSMS { get => GetBool(); set => Set(value); }
        public bool SpeedScanPaid { get => GetBool(); set => Set(value); }
        public bool ShowPrice { get => GetBool(); set => Set(value); }
        public bool HaloPayNotifications { get => GetBool(true); set => Set(value); }
        public bool HaloTextNotifications { get => GetBool(true); set => Set(value); }
        public bool DocLinkConsultNotifications { get => GetBool(true); set => Set(value); }
        public bool ZephyrNotifications { get => GetBool(true); set => Set(value); }
        public bool MediDropNotifications { get => GetBool(true); set => Set(value); }
        public bool IsWebbitServer { get => GetBool(); set => Set(value); }
    }
}
