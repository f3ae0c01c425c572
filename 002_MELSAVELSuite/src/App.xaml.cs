using Autofac;
using MELSAVEL.Common;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Enums.DocLink_Enums;
using MELSAVEL.Common.Interfaces;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.Models;
using MELSAVEL.Common.SharedUI.Models.EventModels;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.SharedUI.ViewModels;
using MELSAVEL.Common.SharedUI.Views.PHWeb;
using MELSAVEL.IOC.Autofac;
using MELSAVEL.Suite.HelperClasses;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Syncfusion.Licensing;
using HaloText.Services;
using HaloPay.Services;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Held from startup until OnExit; only the first process gets createdNew, so this name
        /// decides which instance lives and which one exits.
        /// </summary>
        private static Mutex appMutex = null;
        /// <summary>
        /// Auto-reset event shared by name: a second instance sets it, and the first one's
        /// background wait wakes once per signal.
        /// </summary>
        private static EventWaitHandle eventWaitHandle = null;
        private const string appMutexName = "CylaNexApplicationMutex";
        private const string appEventName = "CylaNexEvent";

        /// <summary>
        /// Logs exceptions that crash the app to %LocalAppData%\CylaNex\CrashLog.txt.
        ///
        /// Three paths cover the cases:
        ///   AppDomain.UnhandledException   - a thread on which nothing was waiting (timer, pump, task).
        ///   Dispatcher.UnhandledException  - the UI thread.
        ///   TaskScheduler.UnobservedTaskException - a faulted background task nobody observed.
        /// </summary>
        private void WireGlobalCrashLogging()
        {
            AppDomain.CurrentDomain.UnhandledException += (s, args) =>
                LogFatal("AppDomain.UnhandledException", args.ExceptionObject as Exception,
                    $"IsTerminating={args.IsTerminating}");

            // The exception is logged but not marked handled, so WPF's default crash behaviour
            // still follows.
            DispatcherUnhandledException += (s, args) =>
            {
                LogFatal("Application.DispatcherUnhandledException", args.Exception, null);
            };

            // This only fires when a faulted task is finalised, so it can be logged long after the
            // fault itself.
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (s, args) =>
                LogFatal("TaskScheduler.UnobservedTaskException", args.Exception, $"Observed={args.Observed}");
        }

        /// <summary>
        /// Writes to the file first and to AppLogger second, each in its own try, so a broken
        /// logger still leaves the file entry behind.
        /// </summary>
        private static void LogFatal(string source, Exception ex, string extra)
        {
            try
            {
                string dir = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    "CylaNex");
                // Does nothing if the folder already exists, so it is safe to call on every crash.
                System.IO.Directory.CreateDirectory(dir);

                var sb = new System.Text.StringBuilder()
                    .AppendLine("==================================================")
                    .Append('[').Append(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss.fff")).Append("] ")
                    .Append(source)
                    .AppendLine(string.IsNullOrEmpty(extra) ? "" : $" ({extra})")
                    .Append("Thread=").Append(Thread.CurrentThread.ManagedThreadId)
                    .Append(" Apartment=").Append(Thread.CurrentThread.GetApartmentState())
                    .AppendLine()
                    .AppendLine(ex?.ToString() ?? "(no managed exception object)")
                    .AppendLine("--- Environment.StackTrace at handler ---")
                    .AppendLine(Environment.StackTrace);

                // Appends rather than overwrites, so earlier crashes stay in the file and it keeps
                // growing.
                System.IO.File.AppendAllText(System.IO.Path.Combine(dir, "CrashLog.txt"), sb.ToString());
            }
            catch
            {
                // Logging must never be the thing that crashes the crash handler.
            }

            try
            {
                MELSAVEL.Common.ServiceHelpers.Logging.AppLogger.Error($"[{source}] {ex}");
            }
            catch { }
        }
        protected override void OnStartup(StartupEventArgs e)
        {
            // First, before anything can fail. See WireGlobalCrashLogging.
            WireGlobalCrashLogging();

            // Must be in place before any WebView2 control is created.
            WebView2ProcessGuard.Install();

            WebView2Helper.LogRenderTier();
            AppLogger.Info("Application starting up");

            // After a hotfix restart as a different user, ask for a manual reopen and close.
            if (MELSAVEL.Common.SharedUI.Services.HotfixFlowCoordinator.IsPatchRestartAsDifferentUser(out var askedBy))
            {
                AppLogger.Warning($"Started after a hotfix as '{Environment.UserName}', not '{askedBy}' who asked for it; asking for a reopen and closing.");
                System.Windows.MessageBox.Show(
                    "The update has been installed.\n\nPlease open CylaNex Hub again from your desktop.",
                    "CylaNex Hub",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Information);
                // Returns before the mutex is taken, so a running instance is not signalled and
                // this process holds nothing that needs releasing.
                Application.Current.Shutdown();
                return;
            }

            // Check if another instance is already running
            appMutex = new Mutex(true, appMutexName, out bool createdNew);
            AppLogger.Info("Mutex assigned");
            // Passing true asks for ownership, but ownership is only granted to the process that
            // created the mutex; here it did not, so this process exits.
            if (!createdNew)
            {
                // Another instance is already running
                AppLogger.Info("Another instance is already running. Attempting to signal existing instance.");

                try
                {
                    // This can throw if the first instance has not yet created the event, because
                    // the mutex is taken before the event exists. In that case the signal is lost
                    // and only logged.
                    eventWaitHandle = EventWaitHandle.OpenExisting(appEventName);
                    eventWaitHandle.Set(); // Signal the existing instance to restore and focus
                    AppLogger.Info("Signal sent to existing instance to restore window.");
                }
                catch (WaitHandleCannotBeOpenedException ex)
                {
                    AppLogger.Error($"Startup Failure: {ex.Message}");
                }

                AppLogger.Info("Shutting down this instance.");
                // Not owned here, so OnExit must not release it.
                appMutex.Dispose();
                appMutex = null;
                Application.Current.Shutdown(); // Exit the new instance

                return;
            }


            AppLogger.Info("Creating event handle");
            // Must exist before InitialiseEventWaitHandle, which waits on it with no null check.
            eventWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, appEventName);

            // Runs only in the single surviving instance; both early exits return before it.
            base.OnStartup(e);

            AppLogger.Info("Initialising application components.");
            // Initialise application components
            InitialiseApplicationComponents();

            // Start listening for restore signals
            InitialiseEventWaitHandle();

        }


        protected override void OnExit(ExitEventArgs e)
        {
            // Close every web-backed child window before anything else disposes.
            PHSubWindows.DisposeAll();

            try
            {
                // Clean up tray manager
                TrayManager.Dispose();

                // Clean up mutex
                if (appMutex != null)
                {
                    // ReleaseMutex throws unless called on the thread that owns the mutex; OnExit
                    // is expected to run on the UI thread that created it in OnStartup.
                    appMutex.ReleaseMutex();
                    appMutex.Dispose();
                    appMutex = null;
                }

                // Clean up event handle
                if (eventWaitHandle != null)
                {
                    eventWaitHandle.Close();
                    eventWaitHandle = null;
                }
            }
            catch (Exception ex)
            {
                AppLogger.Error($"Error during shutdown: {ex.Message}");
            }
            finally
            {
                // Runs even if cleanup threw, so shutdown always completes.
                base.OnExit(e);
            }
        }

        private void RestoreWindow()
        {
            var existingWindow = PHSubWindows.PHWindow;
            if (existingWindow != null)
            {
                existingWindow.Show();
                existingWindow.WindowState = WindowState.Maximized;
                existingWindow.Activate();
            }
        }

        /// <summary>
        /// async void, so any exception after an await reaches the dispatcher crash handler and not
        /// the notifier. The tile is opened before the payload is checked, so a missing or wrong
        /// payload still brings the app forward.
        /// </summary>
        private async void RestoreAppFromNotification(AppNames appName, object eventData)
        {
            RestoreWindow();
            MainWindow mainWindow = PHSubWindows.PHWindow;
            if (mainWindow != null)
            {
                var selectedTile = PHAppTiles.Quda;
                switch (appName)
                {
                    case AppNames.HaloPay:
                        selectedTile = PHAppTiles.HaloPay;
                        mainWindow.viewModel.openApplication(selectedTile);
                        
                        PHSettings.displayedApp = selectedTile.AppName;

                        // The web dashboard shows status itself, so the desktop status window is
                        // opened only for the non-web window.
                        if (PHSubWindows.HaloPayWindow is PHWebDashboard)
                            return;
                        if (eventData is not TransactionEventData modelData)
                            return;
                        HaloPayService.OpenStatus(modelData.TransactionID);
                        return;

                    case AppNames.HaloText:
                        selectedTile = PHAppTiles.HaloText;
                        mainWindow.viewModel.openApplication(selectedTile);

                        PHSettings.displayedApp = selectedTile.AppName;

                        // Opened from a notification rather than the tile grid, so route it
                        // to the web host when it is open.
                        if (eventData is ContactModel replied
                            && OpenMessageDeskInWeb(null, new CustomerViewModel
                            {
                                CustomerID = replied.CustomerID,
                                Phone = replied.Phone,
                                FirstName = replied.FirstName,
                                LastName = replied.LastName
                            }))
                            return;

                        ConversationService.OpenMessageDesk((Window)null);
                        return;

                    case AppNames.Hub:
                        // The pending event is queued before OpenSettings, so the settings web app
                        // finds it when it loads.
                        if (PHSettings.UseWebUI_Settings)
                        {
                            // The settings web app picks this up and opens the Notifications section.
                            PHWebHostBridge.SetPendingEvent("settings.openSection", new { section = "notifications" });
                            mainWindow.viewModel.OpenSettings();
                            return;
                        }
                        mainWindow.viewModel.OpenSettings();
                        frmTerminalSettings page = new frmTerminalSettings(false, TerminalSettingsTab.LiveNotifcations);
                        // Modal, so this handler waits here until the settings dialog closes.
                        page.ShowDialog();
                        return;

                    case AppNames.DocLink:
                        selectedTile = PHAppTiles.DocLink;
                        mainWindow.viewModel.openApplication(selectedTile);
                        // A HubMed support reply routes to DocLink's HubMed Support inbox, not the
                        // consultation screen below.
                        if (eventData is HubMedSupportEventData hubMedReply)
                        {
                            PHSettings.displayedApp = selectedTile.AppName;
                            await OpenHubMedSupportInDocLink(hubMedReply.ThreadID);
                            return;
                        }
                        // The web DocLink is already showing; nothing more to open.
                        if (PHSubWindows.DoclinkWindow is PHWebDashboard)
                        {
                            PHSettings.displayedApp = selectedTile.AppName;
                            return;
                        }
                        PHSettings.displayedApp = selectedTile.AppName;
                        DocLink.AppointmentLog page2 = new DocLink.AppointmentLog();
                        // Awaited before ShowDialog, so the log opens with its data already
                        // loaded.
                        DocLink.TransactionListViewModel trans = await DocLink.TransactionListViewModel.CheckAndLoadData(page2);

                        page2.DataContext = trans;
                        page2.ShowDialog();
                        return;

                    case AppNames.ZephyrClaims:
                        selectedTile = PHAppTiles.Zephyr;
                        mainWindow.viewModel.openApplication(selectedTile);

                        PHSettings.displayedApp = selectedTile.AppName;
                        return;
                    case AppNames.MediDrop:
                        selectedTile = PHAppTiles.MediDrop;
                        mainWindow.viewModel.openApplication(selectedTile);
                        PHSettings.displayedApp = selectedTile.AppName;
                        // MediDrop and ChemLink break rather than return; nothing follows the
                        // switch, so the result is the same.
                        break;
                    case AppNames.WebbitLite:
                        selectedTile = PHAppTiles.WebbitLite;
                        mainWindow.viewModel.openApplication(selectedTile);
                        PHSettings.displayedApp = selectedTile.AppName;
                        return;
                    case AppNames.ChemLink:
                        selectedTile = PHAppTiles.ChemLink;
                        mainWindow.viewModel.openApplication(selectedTile);
                        PHSettings.displayedApp = selectedTile.AppName;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Asks the web DocLink window to show a given HubMed Support thread. The window may
        /// still be loading, so this waits briefly for the bridge to exist rather than racing it.
        /// </summary>
        private static async Task OpenHubMedSupportInDocLink(string threadId)
        {
            // Tries at most 16 times, 500 ms apart (about 8 s). If the bridge never appears, the
            // thread open is dropped without any log entry.
            for (int attempt = 0; attempt < 16; attempt++)
            {
                var bridge = (PHSubWindows.DoclinkWindow as PHWebDashboard)?.HostBridge;
                if (bridge != null)
                {
                    try
                    {
                        bridge.PushEvent("doclink.openHubMedSupport", new { threadId });
                    }
                    catch (Exception ex)
                    {
                        AppLogger.Error("HubMed support open failed: " + ex.Message);
                    }
                    // Stops after one push attempt even if it failed, so an event is never sent
                    // twice.
                    break;
                }

                await Task.Delay(500);
            }
        }

        /// <summary>
        /// Opens the web Halo Text app focused on a customer. Returns false when the web app
        /// is not open, so the caller can fall back to the desktop message desk.
        /// </summary>
        private static bool OpenMessageDeskInWeb(Window popup, CustomerViewModel customer)
        {
            if (PHSubWindows.HaloTextWindow is not PHWebDashboard haloTextDashboard)
                return false;

            var mainWindow = PHSubWindows.PHWindow;
            ApplicationTileViewModel haloText = PHAppTiles.HaloText;
            // Both checks come before the popup is closed, so a false return leaves the caller's
            // popup open.
            if (mainWindow == null || haloText == null)
                return false;

            // Close the popup that asked for this, unless it is one of the main windows.
            if (popup != null && popup != mainWindow && popup != Application.Current.MainWindow)
            {
                try
                {
                    popup.Close();
                }
                catch (Exception ex)
                {
                    AppLogger.Error("HaloText web open: closing popup failed: " + ex.Message);
                }
            }

            mainWindow.viewModel.openApplication(haloText);
            PHSettings.displayedApp = AppNames.HaloText;

            // Queued for the web app to pick up, then signalled.
            PHWebHostBridge.SetPendingEvent("halotext.openConversation", new
            {
                customerId = customer?.CustomerID > 0 ? customer.CustomerID : (int?)null,
                phone = customer?.Phone,
                firstName = customer?.FirstName,
                lastName = customer?.LastName,
            });
            // The push has no payload and acts only as a wake-up; the web app reads the pending
            // event set just above. If there is no bridge, the queued event waits for the next
            // read.
            haloTextDashboard.HostBridge?.PushEvent("halotext.openConversation", null);
            return true;
        }

        private void InitialiseEventWaitHandle()
        {
            Task.Run(() =>
            {
                try
                {
                    // WaitOne blocks this pool thread for the life of the process. Each signal is
                    // handed to the UI thread, because RestoreWindow touches WPF windows.
                    while (eventWaitHandle.WaitOne())
                    {
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            RestoreWindow();
                        }));
                    }
                }
                catch (Exception ex)
                {
                    AppLogger.Error($"Error in InitialiseEventWaitHandle: {ex.Message}");
                }
            });
        }

        private void InitialiseApplicationComponents()
        {
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            // Replaces the process-wide protocol set with TLS 1.2 only, for every later HTTP call.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            // Must come before any Resolve call, including the theme loader below; the three
            // assemblies are the ones scanned for registrations.
            AutofacServiceLocator.Initialize(ContainerConfig.RegisterDependencies, new[]
            {
                typeof(App).Assembly,
                typeof(MELSAVEL.Common.SMS.ISMSProvider).Assembly,
                typeof(Webbit.App).Assembly
            });

            // Wired before login, so notifications that arrive early can still be routed.
            NotificationInitialiser.Initialise(RestoreAppFromNotification);

            // Lets Halo Text route customer conversations to the web app when it is open.
            ConversationService.OpenInWeb = OpenMessageDeskInWeb;

            // The shared library's prompts and questions go through the hub's own dialogs.
            MELSAVEL.Common.SharedUI.Classes.StaffServices.StaffPrompt = () => { var prompt = new Views.StaffValidation(); prompt.ShowDialog(); return prompt.ValidatedStaff; };
            MELSAVEL.Common.Services.UpdaterService.AskUser = question => msgBox.Show(SafeWindowFinder.GetBestWindow(), question, MessageBoxButton.YesNo) == MessageBoxResult.Yes;
            ExceptionLogger.Display = message => msgBox.Show(SafeWindowFinder.GetBestWindow(), message);
            ChemistServices.LoadDispenseLogin = SuiteClasses.getDispenseConfigs;

            // Create an instance of IThemeLoader using the dependency injection container
            IThemeLoader themeLoader = AutofacServiceLocator.Instance.Resolve<IThemeLoader>();

            // Call the LoadTheme method to apply the theme
            themeLoader.LoadTheme();

            Application.Current.Dispatcher.Invoke(() =>
            {
                Login login = new Login();
                // With autoLogin set, the Login window is still created but never shown.
                if (!PHLocalSettings.RegistryLevel.autoLogin)
                {
                    login.Show();
                }
            });
        }
    }
}
