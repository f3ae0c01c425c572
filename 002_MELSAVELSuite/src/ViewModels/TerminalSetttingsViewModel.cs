/*
 * Presents a terminal settings window whose toggles, printer choices and startup app and menu are
 * loaded from PHLocalSettings.RegistryLevel and written back there when the user saves. The
 * constructor fills every property from the registry, may offer Compact UI on a narrow screen,
 * then lists the installed printers, and only after that sets isLoaded so that setter prompts stay
 * silent during loading. Most edits live only in the view-model's fields until Save, which runs
 * SaveSettings and then refreshes the other app windows. ShowRetailPrice is the one exception,
 * since its setter writes to the registry at once.
 */
using CommunityToolkit.Mvvm.Input;
using DocLink.View;
using MELSAVEL.Common;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Helper_Classes;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.ViewModels.Base;
using MELSAVEL.Suite.Logging;
using MELSAVEL.Suite.Services;
using MELSAVEL.Suite.Views;
using Quda.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MELSAVEL.Suite.ViewModels
{
    /// <summary>
    /// View-model bound to the terminal settings window; it holds the window it controls so it can
    /// show message boxes over it and close it.
    /// </summary>
    public class TerminalSetttingsViewModel : ViewModelBase
    {
        /// <summary>
        /// True when the window is opened as the first-run setup. This changes the default A4
        /// printer, makes Close shut down the whole app, and hides the deregister option.
        /// </summary>
        private bool isInitialSetup;

        Window _currentWindow;
        string _strDefaultPrinter;
        WebbitStartupMenu _currentMenu;
        AppNames _appNames;

        /// <summary>
        /// Copies of the startup app and Webbit menu as they were in the registry when the window
        /// opened, kept apart from the editable _appNames and _currentMenu.
        /// </summary>
        AppNames _initialAppNames;
        WebbitStartupMenu _initialMenu;

        DocLink_Enums.TerminalSettingsTab selectedTab;

        private bool _showRetailPrice;
        private bool _togIsLogEnabled;
        /// <summary>
        /// The registry EnableLogging value at open time; Save compares against it so the log is
        /// cleared only when logging goes from off to on.
        /// </summary>
        private bool _initialLogState;
        /// <summary>
        /// Set by the TogLogIsEnabled setter. The constructor assigns TogLogIsEnabled from its
        /// false default, so this is already true whenever logging was on at open. Save copes with
        /// that by also requiring _initialLogState to be false.
        /// </summary>
        private bool _loggingWasToggledOn;
        private bool _togIsLowRes;
        private bool _togSpeedScan;
        private bool _togSpeedScanSMS;
        private bool _togSpeedScanPaid;
        private bool togManualUpdates;
        private bool _togAudioIsChecked;
        private bool togPopOutSMS;
        private bool togPopOutOrder;
        private bool togWebbitServer;
        private bool isChecked_HaloPayUpdates;
        private bool isChecked_HaloTextUpdates;
        private bool isChecked_MediDropUpdates;
        private bool isChecked_DocLinkUpdates;
        private bool isChecked_ZephyrUpdates;


        private bool togPopOutHaloPay;

        private ObservableCollection<string> _webbitMenuList;
        private ObservableCollection<string> _applicationNames;
        private ObservableCollection<string> _a4Printers;

        private string _selectedA4Printer;
        private string _selectedLabelPrinter;
        /// <summary>
        /// Stays false while the constructor runs, so the TogIsLowRes and TogPopOutHaloPay setters
        /// skip their dialogs while values are loaded from the registry.
        /// </summary>
        private readonly bool isLoaded = false;

        /// <summary>
        /// The order matters. Initialise loads every value first. CheckLowRes then runs while
        /// isLoaded is still false, so setting TogIsLowRes there does not trigger the
        /// high-resolution prompt. BindCombos replaces the A4 printer chosen by Initialise. Only
        /// then is isLoaded set.
        /// </summary>
        public TerminalSetttingsViewModel(Window currentWindow, bool _initalSetup, DocLink_Enums.TerminalSettingsTab _startupTab)
        {
            _initialLogState = PHLocalSettings.RegistryLevel.EnableLogging;
            TogLogIsEnabled = _initialLogState;
            isInitialSetup = _initalSetup;
            _currentWindow = currentWindow;
            Initialise();
            CheckLowRes();
            BindCombos();
            isLoaded = true;
            // A request for the DataCollection tab opens the StartupOptions tab instead; every
            // other tab is used as given.
            SelectedTab = _startupTab == DocLink_Enums.TerminalSettingsTab.DataCollection ? DocLink_Enums.TerminalSettingsTab.StartupOptions : _startupTab;
        }
        #region Commands
        /// <summary>
        /// Each read of these expression-bodied properties builds a new RelayCommand that wraps the
        /// matching private method.
        /// </summary>
        public ICommand CloseWindowCommand => new RelayCommand(CloseWindow);
        public ICommand SaveCommand => new RelayCommand(Save);
        public ICommand HelpSpeedScanCommand => new RelayCommand(HelpSpeedScan);
        public ICommand HelpSpeedScanSMSCommand => new RelayCommand(HelpSpeedScanSMS);
        public ICommand OpenLogCommand => new RelayCommand(LogFile);
        public ICommand ClearLabelPrinterCommand => new RelayCommand(ClearLabelPrinter);
        #endregion
        #region Private Methods
        /// <summary>
        /// Most values go through the public setters, which raise PropertyChanged; isLoaded is
        /// false here, so no setter shows a dialog.
        /// </summary>
        private void Initialise()
        {
            SelectedA4Printer = PHLocalSettings.RegistryLevel.A4Printer;
            SelectedLabelPrinter = PHLocalSettings.RegistryLevel.LabelPrinter;

            TogAudioIsChecked = PHLocalSettings.RegistryLevel.playAudio;
            TogIsLowRes = PHLocalSettings.RegistryLevel.isLowRes;
            TogLogIsEnabled = PHLocalSettings.RegistryLevel.EnableLogging;
            TogPopOutOrder = PHLocalSettings.RegistryLevel.PopOutOrder;
            TogPopOutSMS = PHLocalSettings.RegistryLevel.PopOutSMS;
            TogSpeedScan = PHLocalSettings.RegistryLevel.speedScanOrder;
            TogSpeedScanSMS = PHLocalSettings.RegistryLevel.speedScanSMS;

            TogPopOutHaloPay = PHLocalSettings.RegistryLevel.PopOutHaloPay;
            TogSpeedScanPaid = PHLocalSettings.RegistryLevel.SpeedScanPaid;
            ShowRetailPrice = PHLocalSettings.RegistryLevel.ShowPrice;

            TogManualUpdates = PHLocalSettings.RegistryLevel.ManualUpdates;
            IsChecked_HaloPayUpdates = PHLocalSettings.RegistryLevel.HaloPayNotifications;
            IsChecked_HaloTextUpdates = PHLocalSettings.RegistryLevel.HaloTextNotifications;
            IsChecked_DocLinkUpdates = PHLocalSettings.RegistryLevel.DocLinkConsultNotifications;
            IsChecked_ZephyrUpdates = PHLocalSettings.RegistryLevel.ZephyrNotifications;

            // Assigned to the field directly, so no PropertyChanged is raised for TogWebbitServer
            // at this point.
            togWebbitServer = PHLocalSettings.RegistryLevel.IsWebbitServer;
            IsChecked_MediDropUpdates = PHLocalSettings.RegistryLevel.MediDropNotifications;

            // Both helpers take a snapshot of the registry value and then build the list the
            // matching combo box shows.
            InitWebbitMenu();
            InitAppNames();
        }

        public DocLink_Enums.TerminalSettingsTab SelectedTab
        {
            get => selectedTab;
            set => SetProperty(ref selectedTab, value);
        }

        /// <summary>
        /// Unlike the other settings, a change here is written to the registry at once, before
        /// Save. SaveSettings writes the same value again.
        /// </summary>
        public bool ShowRetailPrice
        {
            get => _showRetailPrice;
            set
            {
                if (_showRetailPrice != value)
                {
                    _showRetailPrice = value;
                    PHLocalSettings.RegistryLevel.ShowPrice = value ;
                    RaisePropertyChanged(nameof(ShowRetailPrice));
                }
            }
        }

        /// <summary>
        /// Only when Compact UI is off. On a primary screen 1600 or fewer pixels wide, such as
        /// 1366, the user is asked whether to turn it on; a width of 1601 or more gets no prompt.
        /// </summary>
        private void CheckLowRes()
        {
            if (TogIsLowRes == false)
            {
                // Get the screen width
                double screenWidth = SystemParameters.PrimaryScreenWidth;

                // If the screen width is 1600 or less, suggest enabling Compact UI

                if (screenWidth <= 1600)
                {
                    var messageboxResult = msgBox.Show(_currentWindow, "Your screen resolution is low. Would you like to enable Compact UI for better experience?", MessageBoxButton.YesNo, false, "Low Resolution Detected");
                    if (messageboxResult == MessageBoxResult.Yes)
                    {
                        // Runs while isLoaded is false, so the setter stores true without its own
                        // high-resolution check.
                        TogIsLowRes = true;
                    }

                }
            }
        }

        private void InitAppNames()
        {
            _initialAppNames = PHLocalSettings.RegistryLevel.StartupApp;
            _appNames = PHLocalSettings.RegistryLevel.StartupApp;
            // The combo shows descriptions, so the enum value is turned into its description here.
            SelectedAppName = _appNames.GetDescription();
            InitAppNamesList();

        }

        private void InitWebbitMenu()
        {
            _initialMenu = PHLocalSettings.RegistryLevel.StartupMenu;
            _currentMenu = PHLocalSettings.RegistryLevel.StartupMenu;
            SelectedMenuOption = _currentMenu.GetDescription();
            InitialiseMenuList();
        }

        /// <summary>
        /// Lists every installed printer by name for the A4 combo. A new PrintDocument reports the
        /// system default printer in its PrinterSettings.
        /// </summary>
        private void BindCombos()
        {
            PrintDocument pd = new PrintDocument();
            var printers = PrinterSettings.InstalledPrinters;
            A4Printers = new ObservableCollection<string>(printers.Cast<string>());
            if (isInitialSetup)
            {
                _strDefaultPrinter = pd.PrinterSettings.PrinterName;
                // During first-run setup the system default printer is preselected. If it is not
                // in the list, FirstOrDefault gives null.
                SelectedA4Printer = A4Printers.FirstOrDefault(p => p == _strDefaultPrinter);
            }
            else
            {
                // Otherwise the saved registry printer is kept only if it is still installed; a
                // printer that has been removed leaves the selection null.
                SelectedA4Printer = A4Printers.FirstOrDefault(p => p == PHLocalSettings.RegistryLevel.A4Printer);
            }
        }

        /// <summary>
        /// The log is cleared only when logging was off at open and is on at save. This happens
        /// before SaveSettings writes EnableLogging. The window closes only on success; after a
        /// failure it stays open with the user's choices kept.
        /// </summary>
        void Save()
        {
            try
            {
                // All three conditions must hold. For example, off at open, turned on, then turned
                // off again leaves _loggingWasToggledOn true but _togIsLogEnabled false, so the
                // log is not cleared.
                if (_loggingWasToggledOn && _initialLogState == false && _togIsLogEnabled)
                {
                    SystemLogging.ClearSystemLog();
                    _loggingWasToggledOn = false;
                }
                AppLogger.Info("Saving settings");
                // Writes the registry first, so the refresh calls below see the new values.
                SaveSettings();


                AppLogger.Info("Updating Logging Status");
                // These refreshes run only after the registry has been written, and they read the
                // saved state.
                PHSubWindows.UpdateLoggingStatus();
                PHSubWindows.UpdateCompactUIStatus();
                AppLogger.Info("Updating Startup Vis");
                PHSubWindows.UpdateStartupVis();

                AppLogger.Info("Update Quda UI");
                // Any exception from the dispatcher calls reaches the catch below. UpdateUI
                // catches its own exceptions, so a failure there never stops the success message
                // or the close.
                UpdateQudaUI();


                UpdateDocLinkUI();


                AppLogger.Info("Update UI");
                UpdateUI();


                MELSAVEL.Common.SharedUI.NotificationManagerServices.Notifier.SuccessPH($"Settings Updated.");
                _currentWindow.Close();
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The registry may already hold some or all
                // of the new values, depending on where the failure happened.
                AppLogger.Error($"Exception in TerminalSetttingsViewModel Save method: {ex.Message}");
                MELSAVEL.Common.SharedUI.NotificationManagerServices.Notifier.ErrorPH($"Settings failed to update. Please try again later.");
            }
        }

        /// <summary>
        /// Runs synchronously on the UI thread. The apps are initialised again unless the Quda
        /// window already holds a DashboardViewModel; if QudaWindow is null, the null-conditional
        /// makes the check fail, so that case reinitialises too.
        /// </summary>
        void UpdateQudaUI()
        {
            App.Current.Dispatcher.Invoke(() =>
            {
                if (PHSubWindows.QudaWindow?.DataContext is DashboardViewModel)
                {
                }
                else
                {
                    AppInitiatorService.InitialiseApps(null);
                }
            });

        }

        /// <summary>
        /// Only when DocLink is not set to use the web UI does this rebuild its page, on the UI
        /// thread, so that a change to Compact UI takes effect.
        /// </summary>
        void UpdateDocLinkUI()
        {
            App.Current.Dispatcher.Invoke(() =>
            {
                if (PHSettings.UseWebUI(AppNames.DocLink))
                {

                }
                else
                {


                    // Picks the low-resolution dashboard when Compact UI is on and the standard
                    // one otherwise.
                    UserControl appPage = TogIsLowRes == false ? new DocLink.Dashboard() : (UserControl)new DocLink.View.Dashboard_LowRes();

                    // Adds the application's first merged resource dictionary to the new page.
                    // This index access throws if the application has no merged dictionaries.
                    appPage.Resources.MergedDictionaries.Add(Application.Current.Resources.MergedDictionaries[0]);
                    // If a DocLink host already exists, its content is replaced; if not, the new
                    // page itself is stored as the host.
                    if (PHSubWindows.DoclinkWindow != null)
                    {
                       PHSubWindows.DoclinkWindow.Content = appPage;
                    }
                    else
                    {
                        PHSubWindows.DoclinkWindow = appPage;
                    }
                }

            });
        }
        /// <summary>
        /// Asks the Quda dashboard to recheck speed-scan visibility. When the window or its
        /// DashboardViewModel is missing, it logs a warning and returns, and every exception is
        /// logged and swallowed.
        /// </summary>
        void UpdateUI()
        {
            try
            {
                if (PHSubWindows.QudaWindow == null)
                {
                    AppLogger.Warning("PHSubWindows.QudaWindow does not exist. Skipping UpdateUI.");
                    return;
                }

                var vm = PHSubWindows.QudaWindow.DataContext as DashboardViewModel;

                if (vm == null)
                {
                    AppLogger.Warning("PHSubWindows.QudaWindow.DataContext is not set or is not a DashboardViewModel. Skipping UpdateUI.");
                    return;
                }

                vm.checkSpeedScanVis();

                AppLogger.Info("Successfully updated QudaWindow UI.");
            }
            catch (Exception ex)
            {
                AppLogger.Error($"Error in UpdateUI: {ex.Message}");
                AppLogger.Error($"Stack Trace: {ex.StackTrace}");
            }
        }


        /// <summary>
        /// Copies each edited value from the view-model's fields into the registry. A null printer
        /// selection, for example after ClearLabelPrinter, is saved as an empty string.
        /// </summary>
        private void SaveSettings()
        {
            PHLocalSettings.RegistryLevel.A4Printer = SelectedA4Printer ?? string.Empty;
            PHLocalSettings.RegistryLevel.LabelPrinter = SelectedLabelPrinter ?? string.Empty;

            PHLocalSettings.RegistryLevel.playAudio = _togAudioIsChecked;
            PHLocalSettings.RegistryLevel.speedScanOrder = _togSpeedScan;
            PHLocalSettings.RegistryLevel.speedScanSMS = _togSpeedScanSMS;
            PHLocalSettings.RegistryLevel.isLowRes = _togIsLowRes;
            PHLocalSettings.RegistryLevel.EnableLogging = _togIsLogEnabled;

            // Set to true on every save, whatever was edited.
            PHLocalSettings.RegistryLevel.initConfig = true;
            PHLocalSettings.RegistryLevel.StartupApp = _appNames;
            PHLocalSettings.RegistryLevel.StartupMenu = _currentMenu;

            

            PHLocalSettings.RegistryLevel.PopOutHaloPay = togPopOutHaloPay;

            PHLocalSettings.RegistryLevel.PopOutOrder = togPopOutOrder;
            PHLocalSettings.RegistryLevel.PopOutSMS = togPopOutSMS;

            PHLocalSettings.RegistryLevel.ShowPrice = ShowRetailPrice;
            PHLocalSettings.RegistryLevel.ManualUpdates = TogManualUpdates;

            PHLocalSettings.RegistryLevel.HaloPayNotifications = IsChecked_HaloPayUpdates;
            PHLocalSettings.RegistryLevel.HaloTextNotifications = IsChecked_HaloTextUpdates;
            PHLocalSettings.RegistryLevel.DocLinkConsultNotifications = IsChecked_DocLinkUpdates;
            PHLocalSettings.RegistryLevel.ZephyrNotifications = IsChecked_ZephyrUpdates;
            PHLocalSettings.RegistryLevel.IsWebbitServer = TogWebbitServer;
            PHLocalSettings.RegistryLevel.MediDropNotifications = IsChecked_MediDropUpdates;

            PHLocalSettings.RegistryLevel.SpeedScanPaid = TogSpeedScanPaid;
        }

        /// <summary>
        /// Builds a fresh list each time. The displayed app always comes first, followed by the
        /// other apps whose display icon is on. If the helpers throw, the list falls back to Hub
        /// alone.
        /// </summary>
        private void InitAppNamesList()
        {
            ApplicationNames = new ObservableCollection<string>();

            try
            {
                // Add the displayed app name first, if valid
                AddDisplayedApp();

                // Add other apps from the checked options
                bool addedApps = AddActiveApps();

                // If no apps were added, select the Hub
                if (!addedApps)
                {
                    // Example: the displayed app is Quda and no other icon is on. The list then
                    // holds only Quda's description, yet the selection becomes Hub.
                    _appNames = AppNames.Hub;
                    RaisePropertyChanged(nameof(SelectedAppName));
                }
            }
            catch (Exception ex)
            {
                // The list is cleared so that entries added before the failure do not stay next to
                // the Hub fallback.
                AppLogger.Error($"Error occurred while initialising application names: {ex.Message}");

                // Fallback in case of any error during initialisation
                ApplicationNames.Clear();
                ApplicationNames.Add(AppNames.Hub.GetDescription());
                _appNames = AppNames.Hub;
                RaisePropertyChanged(nameof(SelectedAppName));
            }
        }

        /// <summary>
        /// Adds the currently displayed app name to the ApplicationNames collection.
        /// If the displayed app is invalid, defaults to "Hub".
        /// </summary>
        private void AddDisplayedApp()
        {
            // A value that is not a defined AppNames member, such as a cast integer, is shown as
            // Hub instead.
            if (Enum.IsDefined(typeof(AppNames), PHSettings.displayedApp))
            {
                ApplicationNames.Add(PHSettings.displayedApp.GetDescription());
            }
            else
            {
                ApplicationNames.Add(AppNames.Hub.GetDescription());
            }
        }

        /// <summary>
        /// Adds active applications to the ApplicationNames collection based on certain conditions.
        /// </summary>
        /// <returns>True if at least one app was added; otherwise, false.</returns>
        private bool AddActiveApps()
        {
            // The tuples are read in a fixed order, and that order decides the order of the list
            // after the displayed app.
            bool addedApps = false;

            var appChecks = new List<(bool isEnabled, AppNames appName)>
    {
        (PHSettings.QudaDisplayIcon, AppNames.Quda),
        (PHSettings.WebbitDisplayIcon, AppNames.Webbit),
        (PHSettings.MediDropDisplayIcon, AppNames.MediDrop),
        (PHSettings.ZephyrDisplayIcon, AppNames.ZephyrClaims),
        (PHSettings.DocLinkDisplayIcon, AppNames.DocLink),
        (PHSettings.HaloPayDisplayIcon, AppNames.HaloPay),
        (PHSettings.HaloTextDisplayIcon, AppNames.HaloText)
    };

            // The displayed app is skipped here because AddDisplayedApp has already added it, so
            // it appears only once.
            foreach (var app in appChecks.Where(a => a.isEnabled && a.appName != PHSettings.displayedApp))
            {
                ApplicationNames.Add(app.appName.GetDescription());
                addedApps = true;
            }

            return addedApps;
        }


        /// <summary>
        /// Fills the list from the enum member names. SelectedMenuOption, by contrast, reads and
        /// parses descriptions.
        /// </summary>
        private void InitialiseMenuList()
        {
            WebbitMenuList = new ObservableCollection<string>(Enum.GetNames(typeof(WebbitStartupMenu)));
        }
        /// <summary>
        /// Cancelling first-run setup shuts down the whole application without saving; otherwise
        /// only this window closes.
        /// </summary>
        void CloseWindow()
        {
            if (isInitialSetup)
            {
                App.Current.Shutdown();
            }
            else
            {
                _currentWindow.Close();
            }
        }
        void LogFile()
        {
            SystemLogging.OpenSystemLogFile();
        }

        /// <summary>
        /// Clears the label printer selection; SaveSettings then stores an empty string.
        /// </summary>
        void ClearLabelPrinter()
        {
            SelectedLabelPrinter = null;
        }
        /// <summary>
        /// Asks the application to shut down and then starts a new process from the entry
        /// assembly's location. Shutdown returns to the caller, so the Process.Start line still
        /// runs.
        /// </summary>
        void Restart()
        {
            // Log the initiation of the application restart process
            AppLogger.Info("Restart was initiated");

            // Shut down the current application instance
            App.Current.Shutdown();

            // Start a new instance of the application
            System.Diagnostics.Process.Start(Application.ResourceAssembly.Location);
        }

        /// <summary>
        /// Opens the fixed help page for the speed-scan order setting through URLOpener.
        /// </summary>
        private void HelpSpeedScan()
        {
            string link = "https://www.productsite.example/SpeedScanOrder/";
            URLOpener.Open(link);
        }

        /// <summary>
        /// Opens the fixed help page for the speed-scan SMS setting through URLOpener.
        /// </summary>
        private void HelpSpeedScanSMS()
        {
            string link = "https://www.productsite.example/SpeedScanSMS/";
            URLOpener.Open(link);
        }

        #endregion

        #region Properties


        /// <summary>
        /// Reads and writes the enum's description. The backing value changes only when the parsed
        /// value differs from the current one.
        /// </summary>
        public string SelectedAppName
        {
            get => _appNames.GetDescription();
            set
            {
                try
                {
                    // A string that matches no description throws ArgumentException. It is logged
                    // and the current app stays; any other exception type reaches the caller.
                    AppNames newSelectedApp = EnumUtilities.GetEnumFromDescription<AppNames>(value);
                    if (_appNames != newSelectedApp)
                    {
                        _appNames = newSelectedApp;
                        RaisePropertyChanged(nameof(SelectedAppName));
                    }
                }
                catch (ArgumentException e)
                {
                    // The bad value is logged and no PropertyChanged is raised, so the selection
                    // stays as it was.
                    AppLogger.Error($"Failed to parse '{value}' as an enum value: {e.Message}");
                }
            }
        }

        /// <summary>
        /// Works like SelectedAppName but for the Webbit startup menu: an unmatched string is
        /// logged and leaves _currentMenu unchanged.
        /// </summary>
        public string SelectedMenuOption
        {
            get => _currentMenu.GetDescription();
            set
            {
                try
                {
                    WebbitStartupMenu newSelectedApp = EnumUtilities.GetEnumFromDescription<WebbitStartupMenu>(value);
                    if (_currentMenu != newSelectedApp)
                    {
                        _currentMenu = newSelectedApp;
                        RaisePropertyChanged(nameof(SelectedMenuOption));
                    }
                }
                catch (ArgumentException e)
                {
                    AppLogger.Error($"Failed to parse '{value}' as an enum value: {e.Message}");
                }
            }
        }


        /// <summary>
        /// These visibility flags are read straight from PHSettings and raise no change
        /// notification of their own.
        /// </summary>
        public bool ShowWebbitStartup => PHSettings.WebbitDisplayIcon;

        public bool ShowSpeedScanToggles => PHSettings.QudaDisplayIcon;

        public bool Vis_PopOutOrder => PHSettings.QudaDisplayIcon;

        public bool Vis_PopOutSMS => PHSettings.QudaDisplayIcon;

        public bool ShowQudaTab => PHSettings.QudaDisplayIcon;

        public bool ShowDocLinkPanel => PHSettings.current.chemistProfile.UseDocLink;

        public bool ShowHaloPay => PHSettings.current.chemistProfile.HaloPayProvider != HaloPayProvider.None;

        /// <summary>
        /// Backing field for the logging toggle. Save compares it with _initialLogState and
        /// _loggingWasToggledOn before it clears the log.
        /// </summary>
        public bool TogLogIsEnabled
        {
            get
            {
                return _togIsLogEnabled;
            }
            // Only a change from off to on sets the flag. Turning logging off again does not reset
            // it; Save also checks that logging is on.
            set
            {
                // Track if logging was toggled on
                if (!_togIsLogEnabled && value)
                {
                    _loggingWasToggledOn = true;
                }

                _togIsLogEnabled = value;

                RaisePropertyChanged(nameof(TogLogIsEnabled));
            }
        }

        /// <summary>
        /// Compact UI toggle. Turning it on after loading can be refused through a prompt on wide
        /// screens.
        /// </summary>
        public bool TogIsLowRes
        {
            get
            {
                return _togIsLowRes;
            }
            set
            {
                // The check runs on every assignment of true after loading, even when the value is
                // already true.
                if (value == true && isLoaded == true)
                {
                    // Get the screen width
                    double screenWidth = SystemParameters.PrimaryScreenWidth;

                    // Screen width is >= 1920, prompt the user to confirm if they actually wantg to toggle this setting
                    if (screenWidth >= 1920)
                    {
                        // On a primary screen 1920 or more pixels wide, such as 2560, the user
                        // must confirm. On a width between 1601 and 1919 no prompt is shown.
                        var messageboxResult = msgBox.Show(_currentWindow, "This setting is designed for low-resolution screens, typically found in older monitors, but your screen looks perfect! Are you sure you want to change this?", MessageBoxButton.YesNo, false, "High Resolution Detected");
                        if (messageboxResult == MessageBoxResult.No)
                        {
                            // Answering No stores false and raises PropertyChanged, so the bound
                            // toggle switches back off.
                            value = false;
                        }
                    }
                }
                _togIsLowRes = value;
                RaisePropertyChanged(nameof(TogIsLowRes));
            }
        }
        public bool TogSpeedScan
        {
            get
            {
                return _togSpeedScan;
            }
            set
            {
                _togSpeedScan = value;
                RaisePropertyChanged(nameof(TogSpeedScan));
            }
        }
        public bool TogSpeedScanSMS
        {
            get
            {
                return _togSpeedScanSMS;
            }
            set
            {
                _togSpeedScanSMS = value;
                RaisePropertyChanged(nameof(TogSpeedScanSMS));
            }
        }

        public bool TogSpeedScanPaid
        {
            get => _togSpeedScanPaid;
            set => SetProperty(ref _togSpeedScanPaid, value);
        }

        public bool TogManualUpdates
        {
            get => togManualUpdates;
            set => SetProperty(ref togManualUpdates, value);
        }

        public bool TogAudioIsChecked
        {
            get
            {
                return _togAudioIsChecked;
            }
            set
            {
                _togAudioIsChecked = value;
                RaisePropertyChanged(nameof(TogAudioIsChecked));
            }
        }
        public bool TogPopOutSMS
        {
            get => togPopOutSMS;
            set => SetProperty(ref togPopOutSMS, value);
        }

        public bool TogPopOutOrder
        {
            get => togPopOutOrder;
            set => SetProperty(ref togPopOutOrder, value);
        }



        public bool TogWebbitServer
        {
            get => togWebbitServer;
            set => SetProperty(ref togWebbitServer, value);
        }

        public bool IsChecked_HaloPayUpdates
        {
            get => isChecked_HaloPayUpdates;
            set => SetProperty(ref isChecked_HaloPayUpdates, value);
        }

        public bool IsChecked_HaloTextUpdates
        {
            get => isChecked_HaloTextUpdates;
            set => SetProperty(ref isChecked_HaloTextUpdates, value);
        }
        public bool IsChecked_MediDropUpdates
        {
            get => isChecked_MediDropUpdates;
            set => SetProperty(ref isChecked_MediDropUpdates, value);
        }

        public bool IsChecked_DocLinkUpdates
        {
            get => isChecked_DocLinkUpdates;
            set => SetProperty(ref isChecked_DocLinkUpdates, value);
        }

        public bool IsChecked_ZephyrUpdates
        {
            get => isChecked_ZephyrUpdates;
            set => SetProperty(ref isChecked_ZephyrUpdates, value);
        }


        /// <summary>
        /// The pop-out toggle for HaloPay is guarded by whether the pharmacy profile has a HaloPay
        /// provider.
        /// </summary>
        public bool TogPopOutHaloPay
        {
            get => togPopOutHaloPay;
            set
            {
                // The check applies only after loading and only to a change from off to on.
                // Turning it off, and any value loaded from the registry, is always accepted.
                if (isLoaded && togPopOutHaloPay == false && value == true)
                {
                    // Check if the HaloPay module is active
                    if (!ShowHaloPay)
                        {
                            // Notify the user and provide a link to the website
                            MessageBoxResult result = msgBox.Show(
                                _currentWindow,
                                "Your pharmacy doesn't currently have the HaloPay module active. Click OK to read more on our website.",
                                MessageBoxButton.OK,
                                false,
                                "HaloPay Module Inactive");

                            if (result == MessageBoxResult.OK)
                            {
                                // Open the website link
                                string link = "https://www.productsite.example/halopay/";
                                URLOpener.Open(link);
                            }

                            // Returning early leaves the field false and raises no
                            // PropertyChanged.
                            return; // Exit without setting the property
                        }
                }

                // SetProperty stores the value and raises PropertyChanged only when the value
                // actually changes.
                SetProperty(ref togPopOutHaloPay, value);
            }
        }


        /// <summary>
        /// The speed-scan toggles are enabled only while PHLocalSettings.dispenseConnected is true.
        /// </summary>
        public bool IsEnabled_SpeedScans => PHLocalSettings.dispenseConnected;

        #region PHControls

        /// <summary>
        /// Names of the WebbitStartupMenu members, built by InitialiseMenuList.
        /// </summary>
        public ObservableCollection<string> WebbitMenuList
        {
            get => _webbitMenuList;
            set => SetProperty(ref _webbitMenuList, value);
        }

        /// <summary>
        /// The startup app choices built by InitAppNamesList: the displayed app first, then the
        /// other active apps.
        /// </summary>
        public ObservableCollection<string> ApplicationNames
        {
            get
            {
                return _applicationNames;
            }
            set
            {
                SetProperty(ref _applicationNames, value);
            }
        }
        /// <summary>
        /// Names of the installed printers, filled by BindCombos.
        /// </summary>
        public ObservableCollection<string> A4Printers
        {
            get
            {
                return _a4Printers;
            }
            set
            {
                SetProperty(ref _a4Printers, value);
            }
        }
        /// <summary>
        /// Can be null when the saved or default printer is not installed; SaveSettings writes null
        /// as an empty string.
        /// </summary>
        public string SelectedA4Printer
        {
            get
            {
                return _selectedA4Printer;
            }
            set
            {
                SetProperty(ref _selectedA4Printer, value);
            }
        }

        /// <summary>
        /// Loaded from the registry in Initialise and not checked against the installed printers;
        /// ClearLabelPrinter sets it to null.
        /// </summary>
        public string SelectedLabelPrinter
        {
            get
            {
                return _selectedLabelPrinter;
            }
            set
            {
                SetProperty(ref _selectedLabelPrinter, value);
            }
        }
        #endregion

        /// <summary>
        /// The deregister control is hidden during first-run setup and shown otherwise.
        /// </summary>
        public Visibility DeregisterVisibility => isInitialSetup ? Visibility.Collapsed : Visibility.Visible;




        #endregion
    }
}
