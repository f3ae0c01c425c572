/*
 * Manages the system tray icon. Initialize creates one NotifyIcon with a context menu. A left
 * click, or the Open Hub item, shows and maximizes the main window through the dispatcher. Other
 * menu items open a SpeedScan popup when any pop-out setting is on, the help page, the log viewer
 * or log files, or quit the application. The static _notifyIcon is the only shared state.
 * ExitApplication and Dispose hide it, dispose it and set it to null, after which Initialize can
 * create a new icon.
 */
using MELSAVEL.Common;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.IoC;
using MELSAVEL.Common.Integration.Dispense;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.SharedUI.Views.Logging;
using MELSAVEL.Common.SharedUI.ViewModels.Logging;
using MELSAVEL.Suite.Logging;
using Notification.Wpf;
using RestSharp;
using System;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Forms;
using AppContext = MELSAVEL.Common.AppContext;
using Application = System.Windows.Application;
using Environment = System.Environment;
using MessageBox = System.Windows.MessageBox;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Suite.Views.SpeedScan;
using MELSAVEL.Suite.Properties;

namespace MELSAVEL.Suite.HelperClasses
{
    public static class TrayManager
    {
        /// <summary>
        /// Null until Initialize succeeds, and again after Dispose or quit. It also serves as the
        /// guard against creating a second icon.
        /// </summary>
        private static NotifyIcon _notifyIcon;

        public static void Initialize()
        {
            // If GetAppIcon or CreateContextMenu throws, the object initializer never assigns the
            // field, so it stays null and a later call tries again.
            if (_notifyIcon != null)
                return; // Already initialized

            try
            {
                // 1. Create NotifyIcon instance
                _notifyIcon = new NotifyIcon()
                {
                    Icon = GetAppIcon(),
                    Visible = true,
                    Text = "Pharmacy Halo",
                    ContextMenuStrip = CreateContextMenu()
                };

                // 2. Register click event
                _notifyIcon.MouseClick += NotifyIcon_MouseClick;
                AppLogger.Info("NotificationManager initialized.");
            }
            catch (Exception ex)
            {
                AppLogger.Error("Notify Icon failed to initialise: " + ex.Message);
                // Shown with no owner window, since the tray may be set up before any window
                // exists.
                msgBox.Show(null, "Failed to create App Tile", MessageBoxButton.OK, false);
            }
        }
        private static void NotifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the left button restores the window; a right click leaves NotifyIcon to show
            // its ContextMenuStrip.
            if (e.Button == MouseButtons.Left)
            {
                RestoreWindow();
            }
        }
        private static System.Drawing.Icon GetAppIcon()
        {
            // GetAppIcon is called twice during Initialize, once for the tray icon and once for
            // the Open Hub item image, so a missing icon shows its message twice.
            System.Drawing.Icon logo128 = Resources.CylaNex_Yellow;
            if (logo128 != null)
            {
                return logo128;
            }
            else
            {
                msgBox.Show(null, "Icon not found in resources.", MessageBoxButton.OK, false);
                return null;
            }
        }
        
        private static System.Windows.Forms.ContextMenuStrip CreateContextMenu()
        {
            var menu = new System.Windows.Forms.ContextMenuStrip();

            // Open Hub Menu Item
            menu.Items.Add(CreateAppTitleMenuItem());
            // Menu items appear top to bottom in the order they are added.
            menu.Items.Add(CreateSMSSpeedScanMenuItem());
            menu.Items.Add(CreateHelpMenuItem());
            menu.Items.Add(CreateLoggerMenuItem());
            menu.Items.Add(CreateExitMenuItem());

            return menu;
        }

        // -----------------------
        // Separate Menu Item Methods
        // -----------------------

        private static ToolStripMenuItem CreateAppTitleMenuItem()
        {
            var item = new ToolStripMenuItem("Open Hub");
            item.Image = GetAppIcon().ToBitmap();  // Optional icon
            item.Click += (sender, e) => RestoreWindow();
            return item;
        }

        private static ToolStripMenuItem CreateSMSSpeedScanMenuItem()
        {
            var item = new ToolStripMenuItem("PopOut SpeedScan");
            item.Click += (sender, e) => SpeedScanPopout();
            return item;
        }

        private static ToolStripMenuItem CreateHelpMenuItem()
        {
            var item = new ToolStripMenuItem("Help");
            item.Click += (sender, e) => OpenHelp();
            return item;
        }

        private static ToolStripMenuItem CreateLoggerMenuItem()
        {
            // A parent item with no click handler of its own; its four entries open as a submenu.
            var item = new ToolStripMenuItem("Open Logs");

            var logViewer = new ToolStripMenuItem("Log Viewer");
            logViewer.Click += (sender, e) => OpenLogViewer();

            var systemLog = new ToolStripMenuItem("System Logging");
            systemLog.Click += (sender, e) => SystemLogging.OpenSystemLogFile();

            var errorLog = new ToolStripMenuItem("Error Logging");
            errorLog.Click += (sender, e) => SystemLogging.OpenErrorLogFile();

            var logDirectory = new ToolStripMenuItem("Log Directory");
            logDirectory.Click += (sender, e) => SystemLogging.OpenPharmacyHaloDirectory();

            item.DropDownItems.Add(logViewer);
            item.DropDownItems.Add(systemLog);
            item.DropDownItems.Add(errorLog);
            item.DropDownItems.Add(logDirectory);

            return item;
        }

        private static void OpenLogViewer()
        {
            try
            {
                // Reuses an open log viewer, restoring it from minimized and activating it, so
                // repeated clicks never open a second one.
                var existing = Application.Current.Windows.OfType<LogViewer>().FirstOrDefault();
                if (existing != null)
                {
                    if (existing.WindowState == WindowState.Minimized)
                    {
                        existing.WindowState = WindowState.Normal;
                    }

                    existing.Activate();
                    return;
                }

                var logViewer = new LogViewer();
                // The view model receives the window it drives, and is then set as that window's
                // DataContext before Show.
                var viewModel = new LogViewerViewModel(logViewer);
                logViewer.DataContext = viewModel;
                logViewer.Show();
            }
            catch (Exception ex)
            {
                AppLogger.Error($"Error occurred whilst opening the window: {ex.Message}");
                MELSAVEL.Common.SharedUI.NotificationManagerServices.Notifier.ErrorPH("Error occurred whilst opening the window. Please contact support!");
            }
        }

        private static ToolStripMenuItem CreateExitMenuItem()
        {
            var item = new ToolStripMenuItem("Quit Hub");
            item.Click += (sender, e) => ExitApplication();
            return item;
        }

        private static void RestoreWindow()
        {
            // Runs through the WPF dispatcher so the window is touched on its own thread; on that
            // thread Invoke runs the delegate directly.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                var window = Suite.PHSubWindows.PHWindow;
                if (window != null)
                {
                    window.Show();
                    // Always maximizes, whatever size the window had before it was hidden.
                    window.WindowState = System.Windows.WindowState.Maximized;
                    window.Activate();

                    AppLogger.Info("Main window restored from tray.");
                }
            });
        }

        private static void OpenHelp()
        {
            URLOpener.Open(@"https://www.helpdesk.example/help");
        }
        private static void SpeedScanPopout()
        {
            // The message appears only when all three pop-out flags are off. If any one is on,
            // each click creates a new popup window, with no reuse.
            if (!PHLocalSettings.RegistryLevel.PopOutHaloPay && !PHLocalSettings.RegistryLevel.PopOutSMS && !PHLocalSettings.RegistryLevel.PopOutOrder)
            {
                msgBox.Show(null, "You have no pop-out settings configured yet. Head to Hub Settings > Terminal Settings > Pop-out Controls to choose which functions you want available.", MessageBoxButton.OK, false);
            }
            else
            {
                var popupWindow = new SpeedScanSmsPopup();
                popupWindow.Show();
            }
           
        }
        
        private static void ExitApplication()
        {
            AppLogger.Info("User triggered application shutdown from system tray!");

            if (_notifyIcon != null)
            {
                // Hiding and disposing before Shutdown takes the icon out of the notification
                // area. Clearing the field keeps Dispose from acting on it again.
                _notifyIcon.Visible = false;
                _notifyIcon.Dispose();
                _notifyIcon = null;
            }

            System.Windows.Application.Current.Shutdown();
        }
        
        public static void Dispose()
        {
            // Does the same cleanup as quitting, without ending the application. A second call
            // finds null and does nothing.
            if (_notifyIcon != null)
            {
                _notifyIcon.Visible = false;
                _notifyIcon.Dispose();
                _notifyIcon = null;
            }
        }
        public static void MinimiseToTray()
        {
            // Does nothing when the main window isn't created. Hide leaves the window alive, so
            // RestoreWindow can show it again.
            var window = Suite.PHSubWindows.PHWindow;
            if (window != null)
            {
                window.Hide();
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    MELSAVEL.Common.SharedUI.NotificationManagerServices.Notifier.Info("Minimised to System Tray")
                );
            }
        }

    }
}
