// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MELSAVEL.Suite
{
    using MELSAVEL.Common.Enums;
    using MELSAVEL.Common.Enums.DocLink_Enums;
    using MELSAVEL.Common.SharedUI.ViewModels;
    public static class PHSubWindows
    {
        public static MainWindow PHWindow { get; set; }
        public static Window CalnetecWindow { get; }
        public static UserControl QudaWindow { get; set; }
        public static UserControl DoclinkWindow { get; set; }
        public static UserControl HaloTextWindow { get; set; }
        public static UserControl HaloPayWindow { get; set; }
        public static UserControl WebbitWindow { get; set; }
        public static UserControl WebbitLiteWindow { get; set; }
        public static UserControl ZephyrWindow { get; set; }
        public static UserControl MediDropWindow { get; set; }
        public static UserControl HaloExpireWindow { get; set; }
        public static UserControl HaloHireWindow { get; set; }
        public static UserControl MedSyncWindow { get; set; }
        public static UserControl ChemLinkWindow { get; set; }
        public static void DisposeAll() { throw null; }
        public static void RefreshHubAndWebApps() { throw null; }
        public static void RefreshAllWebApps() { throw null; }
        public static void BroadcastFeatureFlagUpdates() { throw null; }
        public static void UpdateLoggingStatus() { throw null; }
        public static void UpdateCompactUIStatus() { throw null; }
        public static void UpdateStartupVis() { throw null; }
        public static void UpdateDAAButtonVis() { throw null; }
    }
    public static class msgBox
    {
        public static MessageBoxResult Show(Window owner, string message, MessageBoxButton button = MessageBoxButton.OK, bool isBugReport = false, string title = "") { throw null; }
    }
    public static class SuiteAutoMapper
    {
        public static T Map<T>(object source) { throw null; }
    }
    public class Login : Window { public Login() { } }
    public class frmTerminalSettings : Window { public frmTerminalSettings(bool initialSetup = false, TerminalSettingsTab startupTab = TerminalSettingsTab.None) { } }
    public class frmValidateEmail : Window { public frmValidateEmail() { } public bool verified { get; } }
}



namespace MELSAVEL.Suite.Logging.LoggingViewModel
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.SharedUI.NotificationManagerServices
{
    public static class Notifier
    {
        public static void Info(string message) { throw null; }
        public static void SuccessPH(string message) { throw null; }
        public static void WarningPH(string message) { throw null; }
        public static void ErrorPH(string message) { throw null; }
    }
}

namespace MELSAVEL.Common.SharedUI.HelperClasses
{
    using MELSAVEL.Common.Models;
    using MELSAVEL.Common.Models.Requests;
    using MELSAVEL.Common.Models.Stripe;
    using MELSAVEL.Common.SharedUI.ViewModels;
    public static class SafeWindowFinder { public static Window GetBestWindow() { throw null; } }
    public static class Validator { public static bool ValidatePassword(bool checkRights) { throw null; } }
    public static class WebView2Helper
    {
        public static void LogRenderTier() { throw null; }
        public static void PrewarmRuntime() { throw null; }
    }
    public static class SpinnerHelper { public static Task<T> RunWithSpinner<T>(Func<CancellationToken, Task<T>> work) { throw null; } }
    public static class WindowExtensions   // holder name free
    {
        public static bool? ShowDialogPH(this Window window) { throw null; }
    }
}

namespace MELSAVEL.Common.SharedUI.Services
{
    using MELSAVEL.Common.Enums;
    using MELSAVEL.Common.Models;
    using MELSAVEL.Common.Models.Requests;
    using MELSAVEL.Common.SharedUI.Models.LRNRX.LRNRX_Responses;
    public static class HotfixFlowCoordinator
    {
        public static bool IsPatchRestartAsDifferentUser(out string askedBy) { throw null; }
        public static Task RunStartupCheckAsync(Window owner) { throw null; }
        public static Task RunAsync(Window owner) { throw null; }
    }
    public static class NotificationInitialiser { public static void Initialise(Action<AppNames, object> restoreApp) { throw null; } }
    public static class CherubService { public static void OpenChatbotWindow(AppNames app, CherubSection section) { throw null; } }
    public static class NotificationPopupService { public static void OnEventReceived_EvermedNotification(object sender, EventArgs e) { throw null; } }
    public class PHWebHostBridge
    {
        public static Action AfterMultiStoreSwitch { get; set; }
        public static Action RefreshApps { get; set; }
        public static void SetPendingEvent(string name, object payload) { throw null; }
        public static void RequestWebSessionReset() { throw null; }
        public void PushEvent(string name, object payload) { throw null; }
    }
}

namespace MELSAVEL.Common.SharedUI.Models
{
    using MELSAVEL.Common.SharedUI.ViewModels;
    public static class PHAppTiles
    {
        public static ApplicationTileViewModel Quda { get; set; }
        public static ApplicationTileViewModel DocLink { get; set; }
        public static ApplicationTileViewModel HaloText { get; set; }
        public static ApplicationTileViewModel HaloPay { get; set; }
        public static ApplicationTileViewModel Webbit { get; set; }
        public static ApplicationTileViewModel WebbitLite { get; set; }
        public static ApplicationTileViewModel Zephyr { get; set; }
        public static ApplicationTileViewModel MediDrop { get; set; }
        public static ApplicationTileViewModel HaloExpire { get; set; }
        public static ApplicationTileViewModel HaloHire { get; set; }
        public static ApplicationTileViewModel MedSync { get; set; }
        public static ApplicationTileViewModel ChemLink { get; set; }
    }
}

namespace MELSAVEL.Common.SharedUI.Models.Loading
{
    public static class ProgressReporter { public static void Report(string message) { throw null; } }
}

namespace MELSAVEL.Common.SharedUI.ViewModels
{
    using MELSAVEL.Common.Enums;
    using MELSAVEL.Common.Models.Stripe;
    public class ApplicationTileViewModel
    {
        public ApplicationTileViewModel(AppNames appName, string title, string subtitle, string iconPath, Func<UserControl> appWindowHandle, int warningCount = 0, string subtitle2 = null) { }
        public AppNames AppName { get; }
        public ICommand LaunchCommand { get; set; }
        public Func<UserControl> AppWindowHandle { get; }
        public void OnEventReceived_UpdateWarning(object sender, int count) { throw null; }
    }
}

namespace MELSAVEL.Common.SharedUI.ViewModels.Logging
{
    public class LogViewerViewModel { public LogViewerViewModel(Window window) { } }
}

namespace MELSAVEL.Common.SharedUI.Views.Logging
{
    public class LogViewer : Window { public LogViewer() { } }
}

namespace MELSAVEL.Common.SharedUI.Views.PHWeb
{
    using MELSAVEL.Common.Enums;
    public class PHWebDashboard : UserControl
    {
        public PHWebDashboard(AppNames app) { }
        public PHWebDashboard(string route, string name) { }
        public MELSAVEL.Common.SharedUI.Services.PHWebHostBridge HostBridge { get { throw null; } }
        public void Refresh() { throw null; }
        public void Close() { throw null; }
    }
}
