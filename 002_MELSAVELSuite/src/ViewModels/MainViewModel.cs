/*
 * Drives the main hub window: it holds the view on screen, the application tiles and the
 * multi-store account selector, and routes tile launches, settings, tray, help and pop-out
 * commands. Construction runs Initialize, whose order matters: accounts load and the account
 * notifier is hooked, tiles get their launch commands, the startup app is checked and opened, the
 * staff check may replace that view with settings, update and websocket events are wired, and a
 * hotfix check is queued for dispatcher idle time. Setting SelectedAccountKey to a key other than
 * the active account starts a store switch that refreshes the token, reloads chemist data,
 * connections and tiles, restarts the socket listener and reopens the current app.
 * IsMultiStoreChanging is shared by that switch and ReconnectAfterExternalSwitch, and either one
 * returns at once while it is set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.SharedUI.Classes;
using MELSAVEL.Common.SharedUI.Extensions;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.HelperClasses.Dispense;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.SharedUI.ViewModels;
using MELSAVEL.Common.SharedUI.Views.PHWeb;
using MELSAVEL.Common.ViewModels.Base;
using MELSAVEL.Suite.HelperClasses;
using MELSAVEL.Suite.Services;
using MELSAVEL.Suite.Views.Common;
using MELSAVEL.Suite.Views.SpeedScan;
using AccountTokenRecord = MELSAVEL.Common.Services.SecureTokenService.AccountTokenRecord;

namespace MELSAVEL.Suite.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        #region memberVariables

        private EventWaitHandle _eventWaitHandle;
        const string appEventName = "CylaNexEvent";

        private bool _isWebsocketConnected;
        private Visibility _updateButtonVisibility;
        public string ContactEmailAddress => "info@vendor.example";
        public string ContactPhone => "0400 000 000";

        /// <summary>
        /// Set during construction by LaunchStartupApp, either to the startup tile's view or to a
        /// settings dashboard, and replaced by every later openApplication or OpenSettings call.
        /// </summary>
        private UserControl _currentView = null;
        private ObservableCollection<ApplicationTileViewModel> _applicationTiles = new ObservableCollection<ApplicationTileViewModel>();
        /// <summary>
        /// Backing field for PermaStaffCode; PermaStaffLogin empties it after each attempt.
        /// </summary>
        private string permaStaffCode = null;
        /// <summary>
        /// Cached web settings dashboard, kept across OpenSettings calls and refreshed on reuse,
        /// then closed and dropped when the native settings view is chosen.
        /// </summary>
        private PHWebDashboard _webSettings;
        

        #endregion

        #region ConstructorMethods and Startup Methods

        public MainViewModel(List<ApplicationTileViewModel> applicationTiles)
        {
            Initialize(applicationTiles);
        }
        public ICommand ForcedUpdateCommand { get { return new RelayCommand(ForceUpdate); } }
        public ICommand SpeedScanPopoutCommand { get { return new RelayCommand(SpeedScanPopout); } }



        /// <summary>
        /// The checks run in this order on purpose: EnsureStartupAppIsActive must swap an
        /// unsubscribed startup app to the Hub before LaunchStartupApp looks it up, and
        /// EnsureStaffConfigured runs after the launch so that, with no staff, its settings view
        /// replaces whatever was opened.
        /// </summary>
        private void Initialize(List<ApplicationTileViewModel> applicationTiles)
        {
            AppLogger.Info("Setting App Tiles");
            LoadAccounts();
            SubscribeToAccountChanges();
            ConfigureApplicationTiles(applicationTiles);
            InitializeTrayManager();
            EnsureStartupAppIsActive();
            LaunchStartupApp(applicationTiles);
            EnsureStaffConfigured();
            InitializeUpdateAndConnectionMonitoring();

            // Startup hotfix detection (first render so the overlay can block immediately).
            ScheduleStartupHotfixCheck();
        }

        private void ScheduleStartupHotfixCheck()
        {
            // InvokeAsync at ApplicationIdle priority waits until pending layout and render work
            // is done; if there is no current Application, nothing is scheduled. Errors are logged
            // here rather than rethrown, so a failed check does not reach the dispatcher as an
            // unhandled exception.
            System.Windows.Application.Current?.Dispatcher.InvokeAsync(async () =>
            {
                try
                {
                    await MELSAVEL.Common.SharedUI.Services.HotfixFlowCoordinator.RunStartupCheckAsync(MELSAVEL.Common.SharedUI.HelperClasses.SafeWindowFinder.GetBestWindow());
                }
                catch (Exception ex)
                {
                    MELSAVEL.Common.ServiceHelpers.Logging.AppLogger.Error("Startup hotfix check: " + ex.Message);
                }
            }, System.Windows.Threading.DispatcherPriority.ApplicationIdle);
        }
        private void LoadAccounts()
        {
            // The selection is written to the backing field, not the property, so loading at
            // startup never triggers the store switch in the SelectedAccountKey setter. Example:
            // keys A, B with current B selects B; current C not in the list selects A; an empty
            // list leaves the selection null.
            this.Accounts = new ObservableCollection<AccountTokenRecord>(AccountContext.ListAll());

            // Ensure SelectedAccountKey is set to match the current account
            var currentAccount = Accounts.FirstOrDefault(a => a.AccountKey == AccountContext.CurrentAccountKey);
            // The match here is exact and case-sensitive, whereas the setter compares keys
            // ignoring case.
            if (currentAccount != null)
            {
                _selectedAccountKey = currentAccount.AccountKey;
                AppLogger.Info($"Set selected account to: {currentAccount.ChemistName} (Key: {currentAccount.AccountKey})");
            }
            else
            {
                AppLogger.Warning($"Could not find current account key '{AccountContext.CurrentAccountKey}' in accounts collection. Available keys: {string.Join(", ", Accounts.Select(a => a.AccountKey))}");
                // Default to first account if current key not found
                if (Accounts.Any())
                {
                    _selectedAccountKey = Accounts.First().AccountKey;
                    AppLogger.Info($"Defaulted to first account: {Accounts.First().ChemistName}");
                }
            }
        }

        private void SubscribeToAccountChanges()
        {
            AppLogger.Info("Subscribing to HaloConnect");
            // The notifier is static, so this subscription ties the notifier to this instance; the
            // handler marshals its work onto the UI thread.
            MultiStoreAccountNotifier.AccountsChanged += OnAccountsChanged;
        }

        private void ConfigureApplicationTiles(List<ApplicationTileViewModel> applicationTiles)
        {
            SetApplicationTiles(applicationTiles);
        }

        private void InitializeTrayManager()
        {
            AppLogger.Info("Initialising Tray Manager");
            TrayManager.Initialize();
        }

        private void EnsureStartupAppIsActive()
        {
            AppLogger.Info("Checking Startup App");
            // A startup app whose IsActive returns false is replaced by the Hub in the registry,
            // so the lookup in LaunchStartupApp then searches for the Hub tile.
            if (PHLocalSettings.RegistryLevel.StartupApp.IsActive() == false)
            {
                msgBox.Show(SafeWindowFinder.GetBestWindow(), "Looks like your selected Startup app has no active subscription! Sending you to the Hub Menu.");
                PHLocalSettings.RegistryLevel.StartupApp = AppNames.Hub;
            }
        }

        private void LaunchStartupApp(List<ApplicationTileViewModel> applicationTiles)
        {
            // Tiles are matched by AppName against the registry value; when no tile matches, the
            // settings dashboard is shown instead.
            var startupApp = applicationTiles.FirstOrDefault(x => x.AppName == PHLocalSettings.RegistryLevel.StartupApp);
            if (startupApp != null)
            {
                AppLogger.Info("Opening App");
                openApplication(startupApp);
            }
            else
            {
                AppLogger.Info("Going to Ph Dashboard");
                OpenSettings();
            }
        }

        private void EnsureStaffConfigured()
        {
            AppLogger.Info("Checking staff count");
            // With an empty staff list the user is prompted and sent to settings, overriding the
            // view LaunchStartupApp just set.
            if (PHSettings.current.staffData.Count == 0)
            {
                msgBox.Show(Application.Current.MainWindow, "Please add your first Staff users.  Click on 'Staff List'");
                OpenSettings();
            }
        }

        private void InitializeUpdateAndConnectionMonitoring()
        {
            // The current value is read right after subscribing so the button is correct at
            // startup even if no change event ever fires.
            PHLocalSettings.RegistryLevel.ForceUpdateChanged += OnForceUpdateChanged;
            UpdateButtonVisibility = PHLocalSettings.RegistryLevel.ForceUpdate ? Visibility.Visible : Visibility.Collapsed;

            IsWebsocketConnected = WebsocketService.IsConnected;

            WebsocketService.ConnectionStatusChanged += OnWSConnectionChanged;
            // The refresh runs on the thread pool so the socket callback returns at once; the
            // status argument is not used.
            WebsocketService.EventReceived_ChemistSettingsUpdate += BackgroundChemistSettingsRefresh;
            WebsocketService.EventReceived_EvermedNotification += NotificationPopupService.OnEventReceived_EvermedNotification;
        }

        public void UpdateFeatureFlagVisibilities()
        {
            // Vis_CherubAssistant reads the chemist profile on every get, so callers raise this
            // after that profile changes.
            RaisePropertyChanged(nameof(this.Vis_CherubAssistant));
        }

        private void OnWSConnectionChanged(object sender, bool status)
        {
            IsWebsocketConnected = status;
        }
        private void BackgroundChemistSettingsRefresh(object sender, bool status)
        {
            // Event args only targeted at this current chemist.  Already filtered on the socket level
            Task.Run(() =>
            {
                ChemistServices.RefreshChemistData(false);
            });
        }

        public bool IsWebsocketConnected
        {
            get => _isWebsocketConnected;
            set => SetProperty(ref _isWebsocketConnected, value);
        }

        public Visibility UpdateButtonVisibility
        {
            get => _updateButtonVisibility;
            set => SetProperty(ref _updateButtonVisibility, value);
        }

        private void OnForceUpdateChanged()
        {
            UpdateButtonVisibility = PHLocalSettings.RegistryLevel.ForceUpdate ? Visibility.Visible : Visibility.Collapsed;
        }
        public void ReportBug()
        {
            string webUrl = "https://forms.vendor.example/bug-report";
            URLOpener.Open(webUrl);
        }
        public void UpdateShowLoggingStatus()
        {
            RaisePropertyChanged(nameof(this.ShowLoggingStatus));
        }
        public void UpdateShowCompactUI()
        {
            RaisePropertyChanged(nameof(this.Vis_ShowCompactUI));
        }
        #endregion

        #region Properties
        public bool Vis_ShowCompactUI => PHLocalSettings.RegistryLevel.isLowRes;
        public bool Vis_MultiStore
        {
            get
            {
                // A null Accounts makes the comparison false, so the selector shows only when two
                // or more accounts are loaded.
                return Accounts?.Count > 1;
            }
        }
        public UserControl CurrentView
        {
            get { return _currentView; }
            set
            {
                _currentView = value;
                RaisePropertyChanged(nameof(CurrentView));
            }
        }

        public ObservableCollection<ApplicationTileViewModel> ApplicationTiles
        {
            get { return _applicationTiles; }
            set
            {
                _applicationTiles = value;
                RaisePropertyChanged(nameof(ApplicationTiles));
            }
        }


        /// <summary>
        /// Every tile's LaunchCommand is pointed at openApplication, then a new collection replaces
        /// the old one, so bindings see one ApplicationTiles change rather than per-item changes.
        /// The same list passed in is wrapped, so the tiles are the caller's objects.
        /// </summary>
        public void SetApplicationTiles(List<ApplicationTileViewModel> applicationTiles)
        {
            AppLogger.Info("Setting AppTiles");
            foreach (ApplicationTileViewModel app in applicationTiles)
            {

                AppLogger.Info(String.Format("{0} creating Tile", app.AppName));
                app.LaunchCommand = new RelayCommand<ApplicationTileViewModel>(this.openApplication);
            }


            this.ApplicationTiles = new ObservableCollection<ApplicationTileViewModel>(applicationTiles);
        }
        public void HelpApp()
        {
            string webUrl = "https://www.vendor.example/help";
            URLOpener.Open(webUrl);
        }
        public Visibility Vis_HolaText => PHLocalSettings.RegistryLevel.isLowRes ? Visibility.Collapsed : Visibility.Visible;
        void PermaStaffLogin()
        {
            // An empty or null code makes the attempt a no-op and leaves the entered text in
            // place.
            if (CanLoginPermaStaff == false)
                return;

            // A code that does not validate leaves any current perma staff in place; only a
            // returned staff record replaces it.
            var staff = StaffServices.ValidateStaffCode(PermaStaffCode, true);
            if (staff is not null)
            {
                PermaStaff.Staff = staff;
                RaisePropertyChanged("PermaStaffName");
            }

            // Cleared whether or not validation succeeded, so the entry box empties after each
            // attempt.
            PermaStaffCode = string.Empty;
        }

        void PermaStaffLogout()
        {
            PermaStaff.Staff = null;
            RaisePropertyChanged("PermaStaffName");
        }

        bool CanLoginPermaStaff => !string.IsNullOrEmpty(PermaStaffCode);

        /// <summary>
        /// Null when no perma staff is logged in.
        /// </summary>
        public string PermaStaffName { get => PermaStaff.Staff?.staffName; }
        public string PermaStaffCode { get => this.permaStaffCode; set { this.SetProperty(ref permaStaffCode, value); } }
        public ICommand SettingsCommand { get { return new RelayCommand(OpenSettings); } }
        public ICommand RemoteLoginCommand { get { return new RelayCommand(RemoteLogin); } }
        public ICommand HelpAppCommand { get { return new RelayCommand(HelpApp); } }
        public ICommand CherubAICommand { get { return new RelayCommand(CherubAI); } }
        public ICommand MinimiseToTrayCommand { get { return new RelayCommand(MinimiseToTray); } }
        public ICommand MoreAppsCommand { get { return new RelayCommand(MoreApps); } }
        public ICommand PermaStaffLoginCommand { get { return new RelayCommand(PermaStaffLogin); } }
        public ICommand PermaStaffLogoutCommand { get { return new RelayCommand(PermaStaffLogout); } }
        #endregion

        #region Commands
        void MoreApps()
        {
            AppInfoScreen ai = new AppInfoScreen();
            ai.ShowDialogPH();
        }
        void MinimiseToTray()
        {
            TrayManager.MinimiseToTray();
        }


        public void OpenSettings()
        {
            AppLogger.Info("Setting Current View");

            // The web path installs the bridge callbacks on each call, so actions taken in the web
            // dashboard can run a reconnect after a store switch and a refresh of hub and web
            // apps.
            if (PHSettings.UseWebUI_Settings)
            {
                PHWebHostBridge.AfterMultiStoreSwitch = ReconnectAfterExternalSwitch;
                PHWebHostBridge.RefreshApps = (Action)(() =>
                {
                    PHSubWindows.RefreshHubAndWebApps();
                });

                if (_webSettings == null) _webSettings = new PHWebDashboard("/#settings", "HubSettings");
                else _webSettings.Refresh();
                this.CurrentView = _webSettings;
            }
            else
            {
                // The native path closes any cached web dashboard, so switching back to the web UI
                // later builds a fresh one.
                _webSettings?.Close();
                _webSettings = null;
                this.CurrentView = new PHDashboard();
            }

            AppLogger.Info("Setting Displayed App");
            // Marks the Hub as displayed; RefreshAppsForSelectedChemist later uses this value to
            // choose which tile to reopen.
            PHSettings.displayedApp = AppNames.Hub;

            // Vis_CherubButton depends on displayedApp, so it is raised after that changes.
            RaisePropertyChanged("Vis_CherubButton");
        }

        /// <summary>
        /// Used after a store switch made elsewhere, such as from the web dashboard; unlike
        /// OnSelectionChangedAsync it does no token refresh or account switch, only reloads apps
        /// and then RefreshList resyncs the selector with the already active account.
        /// </summary>
        public void ReconnectAfterExternalSwitch()
        {

            var dispatcher = Application.Current?.Dispatcher;

            // Without a dispatcher there is no UI to update, so nothing is done.
            if (dispatcher == null)
                return;

            dispatcher.InvokeAsync(async () =>
            {
                if (IsMultiStoreChanging)
                    return;

                try
                {
                    IsMultiStoreChanging = true;

                    // Connection flags are cleared before the reload so values from the previous
                    // store do not persist into the new store's app setup.
                    PHLocalSettings.DAAConnected = false;
                    PHLocalSettings.dispenseConnected = false;

                    await RefreshAppsForSelectedChemist();

                    RefreshList();
                }
                catch (Exception ex)
                {
                    AppLogger.Error($"ReconnectAfterExternalSwitch failed: {ex.Message}");
                }
                finally
                {
                    // Reset in finally so a failed reload does not leave every later switch
                    // blocked.
                    IsMultiStoreChanging = false;
                }
            });
        }

        void RemoteLogin()
        {
            string app = "CylaNexSupport.exe";
            URLOpener.Open(app);
        }

        void CherubAI()
        {
            // Errors are logged and shown to the user rather than rethrown, so a failed chatbot
            // open leaves the hub running.
            try
            {
                // Use new Cherub Assistant Service to open independent chatbot window
                CherubService.OpenChatbotWindow(PHSettings.displayedApp, CherubSection.PHMain);
                AppLogger.Info("Cherub AI chatbot window opened");
            }
            catch (Exception ex)
            {
                AppLogger.Error($"Failed to open Cherub AI chatbot: {ex.Message}");
                msgBox.Show(SafeWindowFinder.GetBestWindow(), $"Failed to open Cherub AI chatbot: {ex.Message}.  Perhaps try the Web Version?");
            }
        }

        public void openApplication(ApplicationTileViewModel applicationTile)
        {

            // A null tile is ignored; RefreshAppsForSelectedChemist relies on this to keep the
            // current view when the displayed app has no tile for the new store.
            if (applicationTile == null)
                return;

            AppLogger.Info("Setting Current View");

            // The view comes from invoking the tile's delegate, and displayedApp is updated so
            // Vis_CherubButton and later refreshes follow the opened app.
            this.CurrentView = applicationTile.AppWindowHandle.Invoke();
            PHSettings.displayedApp = applicationTile.AppName;

            RaisePropertyChanged("Vis_CherubButton");
        }

        void SpeedScanPopout()
        {
            // With all three pop-out options off, a message is shown instead of opening the popup.
            if (!PHLocalSettings.RegistryLevel.PopOutHaloPay && !PHLocalSettings.RegistryLevel.PopOutSMS && !PHLocalSettings.RegistryLevel.PopOutOrder)
            {
                msgBox.Show(null, "You have no pop-out settings configured yet. Head to Hub Settings > Terminal Settings > Pop-out Controls to choose which functions you want available.");
                return;
            }

            SpeedScanSmsPopup sp = new SpeedScanSmsPopup();
            sp.Show();
        }



        void ForceUpdate()
        {
            UpdaterService.RunUpdateProcess(false, true, false);
        }

        #endregion

        #region helper Methods

        public Visibility ShowLoggingStatus => PHLocalSettings.RegistryLevel.EnableLogging ? Visibility.Visible : Visibility.Collapsed;
        public bool Vis_CherubAssistant => PHSettings.current.chemistProfile.UseCherub;
        /// <summary>
        /// Hidden while ChemLink is displayed, even when the assistant is on for the chemist.
        /// </summary>
        public bool Vis_CherubButton => Vis_CherubAssistant && (PHSettings.displayedApp != AppNames.ChemLink);
        #endregion

        public string ProgramVersion => PHLocalSettings.RegistryLevel.Version;

        public ObservableCollection<AccountTokenRecord> Accounts { get; private set; }
        private string _selectedAccountKey;
        /// <summary>
        /// A switch starts only when SetProperty reports a real change and the new key is non-empty
        /// and differs, ignoring case, from the active account. LoadAccounts and RefreshList write
        /// the backing field, so they never start one. Example: active A, user picks B, switch
        /// starts; a revert that sets A back while A is active again only updates the binding.
        /// </summary>
        public string SelectedAccountKey
        {
            get => _selectedAccountKey;
            set
            {
                if (SetProperty(ref _selectedAccountKey, value))
                {
                    AppLogger.Info($"SelectedAccountKey changed to: {value}");
                    // Only trigger account change if we have a valid value AND it's different from current
                    if (!string.IsNullOrEmpty(value) && !string.Equals(value, AccountContext.CurrentAccountKey, StringComparison.OrdinalIgnoreCase))
                    {
                        AppLogger.Info($"Triggering account refresh from {AccountContext.CurrentAccountKey} to {value}");
                        // The returned task is not awaited, so the setter returns once the switch
                        // first awaits; errors are caught inside the switch itself.
                        OnSelectionChangedAsync(); // Fire immediately after change
                    }
                }
            }
        }

        private bool _isMultiStoreChanging;
        public bool IsMultiStoreChanging
        {
            get => _isMultiStoreChanging;
            set => SetProperty(ref _isMultiStoreChanging, value);
        }

        /// <summary>
        /// The guard flag is checked and set before the first await, so a second selection made
        /// during a switch returns at once instead of overlapping.
        /// </summary>
        private async Task OnSelectionChangedAsync()
        {
            if (string.IsNullOrEmpty(SelectedAccountKey))
                return;

            if (IsMultiStoreChanging)
                return;

            try
            {
                IsMultiStoreChanging = true;

                AppLogger.Info($"Multi-store selection changed to account key: {SelectedAccountKey}");
                // Key and token are saved before switching so a failed token refresh can restore
                // the previous store exactly.
                var previousAccountKey = AccountContext.CurrentAccountKey;
                var previousAccessToken = AccountContext.CurrentAccessToken;
                AccountContext.SwitchActiveByKey(SelectedAccountKey);
                AppLogger.Info($"Switched to chemist: {AccountContext.CurrentChemistName}");

                AppLogger.Info("Refreshing API token for selected chemist...");
                var refreshResult = CylaNexAPI.RefreshToken();

                // On a failed token refresh the previous store stays active, with its token, as its
                // apps, connection flags and socket do, and the selector shows it again.
                if (!refreshResult)
                {
                    AppLogger.Error("Failed to refresh API token for selected chemist");
                    AccountContext.SwitchActiveByKey(previousAccountKey);
                    AccountContext.CurrentAccessToken = previousAccessToken;
                    // By this point the active account is the previous key again, so this
                    // assignment only moves the selector back and starts no new switch.
                    SelectedAccountKey = previousAccountKey;
                    NotificationManagerServices.Notifier.ErrorPH("Failed to authenticate with the selected chemist. Please try again.");
                    return;
                }

                AppLogger.Info("API token refreshed successfully");

                AppLogger.Info("Refreshing apps for selected chemist...");
                // Cleared before the reload so the previous store's connection state does not
                // carry over while the new store's connections are checked.
                PHLocalSettings.DAAConnected = false;
                PHLocalSettings.dispenseConnected = false;

                await RefreshAppsForSelectedChemist();

                AppLogger.Info("Multi-store selection change completed successfully");
                NotificationManagerServices.Notifier.SuccessPH($"Switched to {AccountContext.CurrentChemistName}");
            }
            catch (Exception ex)
            {
                // Exceptions rethrown by RefreshAppsForSelectedChemist end here; the account and
                // token are left as switched, and the flag is reset in finally.
                AppLogger.Error($"Error during multi-store selection change: {ex.Message}");
                NotificationManagerServices.Notifier.ErrorPH("An error occurred while switching chemist accounts. Please contact support.");
            }
            finally
            {
                IsMultiStoreChanging = false;
            }
        }

        //ONly refreshes and changes to displayed screen... keeps user on currently selected app window if accessible for chemist

        private async Task RefreshAppsForSelectedChemist()
        {
            try
            {
                // Data refresh, connection checks and app initialisation run on the thread pool so
                // the UI stays responsive; the code after the await resumes on the calling
                // context, where tiles and views are set.
                var appTiles = await Task.Run(() =>
                {
                    ChemistServices.RefreshChemistData(false);
                    // The new store's dispense and DAA connections, checked as the boot checks them.
                    DispenseQueries.checkDispenseConnection();
                    DAAQueries.checkDAAConnection();
                    return AppInitiatorService.InitialiseApps(null);
                });

                // Tiles are replaced before the socket restart and before reopening, so the reopen
                // below searches the new store's tiles.
                SetApplicationTiles(appTiles);

                // Restart Socket.IO listener to reconnect with new chemist's token
                await WebsocketService.RestartSocketIOListenerAsync();

                // Example: with SMS displayed and the new store having an SMS tile, that tile's
                // view reopens; without one, the lookup yields null and openApplication leaves the
                // current view unchanged.
                var curApp = PHSettings.displayedApp;
                var currentApplication = appTiles.FirstOrDefault(x => x.AppName == curApp);

                openApplication(currentApplication);

                AppLogger.Info("Successfully refreshed apps for selected chemist");
            }
            catch (Exception ex)
            {
                AppLogger.Error($"Error refreshing apps for selected chemist: {ex.Message}");
                // Rethrown so each caller's own catch reports the failure and its finally clears
                // IsMultiStoreChanging.
                throw;
            }
        }




        public void RefreshList()
        {
            // Cleared and refilled in place so existing bindings to the same Accounts collection
            // see the new items.
            Accounts.Clear();
            foreach (var a in AccountContext.ListAll())
                Accounts.Add(a);

            // Ensure SelectedAccountKey is set after refresh
            var currentAccount = Accounts.FirstOrDefault(a => a.AccountKey == AccountContext.CurrentAccountKey);
            if (currentAccount != null)
            {
                // As in LoadAccounts, the backing field is written directly so no switch starts;
                // the change is raised by hand below.
                _selectedAccountKey = currentAccount.AccountKey;
                AppLogger.Info($"Refreshed - Set selected account to: {currentAccount.ChemistName} (Key: {currentAccount.AccountKey})");
            }
            else
            {
                AppLogger.Warning($"Refresh - Could not find current account key '{AccountContext.CurrentAccountKey}' in accounts collection. Available keys: {string.Join(", ", Accounts.Select(a => a.AccountKey))}");
                // Default to first account if current key not found
                if (Accounts.Any())
                {
                    _selectedAccountKey = Accounts.First().AccountKey;
                    AppLogger.Info($"Refresh - Defaulted to first account: {Accounts.First().ChemistName}");
                }
                else
                {
                    // With no accounts left the selection is cleared rather than kept pointing at
                    // a removed key.
                    _selectedAccountKey = null;
                }
            }

            // Force property changed for binding updates
            RaisePropertyChanged(nameof(SelectedAccountKey));
            // The account count may have changed, so whether the selector shows is re-evaluated.
            RaisePropertyChanged(nameof(Vis_MultiStore));
        }

        /// <summary>
        /// Called when account changes are detected (from external sources like Cherub or WebSocket)
        /// </summary>
        private void OnAccountsChanged(object sender, EventArgs e)
        {
            // Notifications can come from other threads, so the list rebuild is run on the UI
            // thread.
            AppLogger.Info("Received account change notification, refreshing account list");
            
            // Ensure UI updates happen on the main thread
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Invoke is synchronous, so the notifying thread waits until the list and
                // selection are rebuilt.
                RefreshList();
            });
        }

        /// <summary>
        /// Cleanup event subscriptions when ViewModel is finalized
        /// </summary>
        ~MainViewModel()
        {
            MultiStoreAccountNotifier.AccountsChanged -= OnAccountsChanged;
        }


    }
}
