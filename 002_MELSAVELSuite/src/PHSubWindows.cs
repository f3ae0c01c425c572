using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MELSAVEL.Common;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.Views.PHWeb;
using MELSAVEL.Suite.HelperClasses;
using MELSAVEL.Suite.Services;
using MELSAVEL.Suite.ViewModels;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// The hub's main window and each app's view (built by AppInitiatorService), and the updates
    /// that settings changes send to them.
    /// </summary>
    public static class PHSubWindows
    {
        public static MainWindow PHWindow { get; set; }
        /// <summary>A separately themed window, when one is open; ThemeLoader themes it too.</summary>
        public static Window CalnetecWindow { get; set; }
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

        private static MainViewModel MainVM => PHWindow?.viewModel;
        /// <summary>The settings dashboard's view model while it is on screen.</summary>
        private static PHDashboardViewModel DashboardVM =>
            Application.Current?.Dispatcher.Invoke(() => MainVM?.CurrentView?.DataContext as PHDashboardViewModel);

        /// <summary>Closes every web dashboard (their browser processes end with them).</summary>
        public static void DisposeAll()
        {
            foreach (var dashboard in PHWebDashboard.Open.ToList())
            {
                try
                {
                    dashboard.Close();
                }
                catch (Exception ex)
                {
                    AppLogger.Error("Closing a web app failed: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Reloads the chemist's data and rebuilds the tiles (RefreshSubs); AppInitiatorService
        /// refreshes each open web app (restarting a dead one) on the way.
        /// </summary>
        public static void RefreshHubAndWebApps()
        {
            RefreshSubs.Refresh();
            BroadcastFeatureFlagUpdates();
        }

        public static void BroadcastFeatureFlagUpdates()
        {
            MainVM?.UpdateFeatureFlagVisibilities();
            DashboardVM?.UpdateFeatureFlagVisibilities();
        }

        public static void UpdateLoggingStatus()
        {
            MainVM?.UpdateShowLoggingStatus();
        }

        /// <summary>A native Quda view switches to the full or compact layout just saved.</summary>
        public static void UpdateCompactUIStatus()
        {
            MainVM?.UpdateShowCompactUI();
            if (QudaWindow != null && !(QudaWindow is PHWebDashboard) && !PHSettings.UseWebUI(AppNames.Quda))
                CompactUILoader.UpdateCompactUI(PHLocalSettings.RegistryLevel.isLowRes);
        }

        public static void UpdateStartupVis()
        {
            DashboardVM?.UpdateStartUpApp();
        }

        public static void UpdateDAAButtonVis()
        {
            DashboardVM?.RefreshUI();
        }
    }
}
