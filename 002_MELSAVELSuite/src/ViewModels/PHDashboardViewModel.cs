/*
 * Drives the main dashboard: it exposes commands that open settings, integration, staff and
 * utility dialogs, plus logout, shutdown, refresh and hotfix actions. Construction starts a
 * background load of Stripe subscriptions into `_allSubscriptions`, which stays null until that
 * load finishes or fails. Most dialog handlers follow one pattern: show a modal window, refresh
 * whatever that window can change, and on an exception notify the user and log the message.
 * Visibility properties read global settings on every access, so views see new values only after
 * `RefreshUI`, `UpdateFeatureFlagVisibilities` or `UpdateStartUpApp` raises change notifications
 * for them.
 */
using AutoMapper;
using CommunityToolkit.Mvvm.Input;
using DocLink;
using MELSAVEL.Common;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Enums.DocLink_Enums;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Models.Stripe;
using MELSAVEL.Common.ServiceHelpers;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.SharedUI.Classes;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.NotificationManagerServices;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.SharedUI.ViewModels;
using MELSAVEL.Common.SharedUI.Views.Integration;
using MELSAVEL.Common.ViewModels.Base;
using MELSAVEL.Suite.Logging;
using MELSAVEL.Suite.Services;
using MELSAVEL.Suite.Views.LRNRX;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Newtonsoft.Json;
using Webbit.ViewModels.Dashboard;
using MELSAVEL.Suite.ViewModels.LRNRX;

namespace MELSAVEL.Suite.ViewModels
{
    public class PHDashboardViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds only subscriptions that have a plan. It is null until the background load
        /// completes and an empty list after a failed load, so readers must handle both.
        /// </summary>
        private List<StripeSubscription> _allSubscriptions;
        private bool isBusy;


        public PHDashboardViewModel()
        {
            AppLogger.Info("MELSAVEL VM passed");
            // The load is started on the thread pool and not awaited, so the constructor returns
            // before `_allSubscriptions` is assigned.
            Task.Run(() => LoadSubscriptions());
        }

        private void LoadSubscriptions()
        {
            try
            {
                var response = ApiService.Select<List<StripeSubscription>>(Method.Get, Stripe_PHCommon.GetSubscriptions);
                // Entries with a null `plan` are dropped here. For example, three returned
                // subscriptions with one planless entry leave two in the list.
                _allSubscriptions = response.Where(p => p.plan != null).ToList();
            }
            catch (Exception e)
            {
                AppLogger.Error("Error loading subscriptions " + e.Message);
                // Falling back to an empty list means a failed load looks like "no subscriptions"
                // rather than "not loaded yet".
                _allSubscriptions = new List<StripeSubscription>();
            }
        }

        public ICommand OpenAppSubsCommand
        {
            // Each read of a command property builds a new `RelayCommand`. A binding that reads
            // the property once keeps that single instance.
            get { return new RelayCommand(OpenAppSubs); }
        }

        public ICommand TerminalSettingsCommand
        {
            get { return new RelayCommand(OpenTerminalSettings); }
        }

        public ICommand PharmacyDetailsCommand
        {
            get { return new RelayCommand(OpenPharmacyDetails); }
        }

        public ICommand DispenseIntegrationCommand
        {
            get { return new RelayCommand(OpenIntegration); }
        }

        public ICommand StaffListCommand
        {
            get { return new RelayCommand(OpenStaffList); }
        }

        public ICommand PaymentMethodCommand
        {
            get
            {
                return new RelayCommand(() => MELSAVEL.Common.SharedUI.HelperClasses.stripe.openBillingURL());
            }
        }

        public ICommand LogFileCommand
        {
            get
            {
                return new RelayCommand(OpenErrorLogFile);
            }
        }

        public ICommand CustomerUtilitiesCommand
        {
            get
            {
                return new RelayCommand(CustomerUtilitiesSearch);
            }
        }

        public ICommand DAAIntegrationCommand
        {
            get
            {
                return new RelayCommand(DAASettings);
            }
        }

        public ICommand ForceShutDownCommand
        {
            get
            {
                return new RelayCommand(ForceShutDown);
            }
        }
        public ICommand LogOutCommand
        {
            get
            {
                return new RelayCommand(LogOut);
            }
        }
        public ICommand MultiStoreCommand
        {
            get
            {
                return new RelayCommand(OpenMultiStoreManagement);
            }
        }

        public ICommand ExternalIntegratorsCommand
        {
            get
            {
                return new RelayCommand(ExternalIntegrators);
            }
        }

        public ICommand UploadHalaxyPatientCommand
        {
            get
            {
                return new RelayCommand(UploadHalaxyPatient);
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return new AsyncRelayCommand(RefreshApps);
            }
        }

        public ICommand DownloadHotfixCommand
        {
            get
            {
                return new AsyncRelayCommand(DownloadHotfixAsync);
            }
        }

        public ICommand OpenPHWebCommand
        {
            get
            {
                return new RelayCommand(OpenPHWeb);
            }
        }

        public Visibility Vis_PHWebTest
        {
            get
            {
                // Shown only when the registry settings mark this install as a sandbox.
                return PHLocalSettings.RegistryLevel.isSandbox ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void OpenPHWeb()
        {
            
            try
            {               
                var window = new PHBrowser("https://app.clinichub.example/", true);
                window.ShowDialogPH();
            }
            catch (Exception e)
            {
                Notifier.ErrorPH("An error occured whilst opening PHWeb. Please contact Support!");
                AppLogger.Error("Error occured whilst opening PHWeb: " + e.Message);
            }
        }
        private void LogOut()
        {
            // The best available window is picked once and reused as the owner of every message
            // box in this flow.
            Window currentWindow = SafeWindowFinder.GetBestWindow();
            MessageBoxResult result = msgBox.Show(currentWindow, "Are you sure you want to log out this computer?", MessageBoxButton.YesNo, false, "Confirm Log Out");

            if (result == MessageBoxResult.Yes)
            {
                // The terminal is identified to the licence endpoint by this machine's MAC
                // address.
                string macAddress = MELSAVEL.Suite.HelperClasses.SuiteClasses.GetMacAddress().ToString();
                DeregisterTerminal terminal = new DeregisterTerminal()
                {
                    MAC = macAddress
                };
                
                var logOutTerminalRequest = ApiService.Update(License.Delete, terminal);
                
                // Local login configuration is wiped only after the server confirms
                // deregistration. On failure nothing local changes and the application keeps
                // running.
                if(logOutTerminalRequest.result)
                {
                    RegistryConfig.wipeLoginConfig(true);
                    msgBox.Show(currentWindow, "This computer has been logged out. See you next time!", MessageBoxButton.OK, false, "");
                    // The process exits immediately with code 0, so no later code in this method
                    // or its callers runs after a successful logout.
                    Environment.Exit(0);
                }
                else {
                    msgBox.Show(currentWindow, "This computer could not be logged out at this time. Please contact support.", MessageBoxButton.OK, false, "");
                }
            }
        }

        private void ForceShutDown()
        {
            try
            {
                // Log thread context for debugging
                AppLogger.Info($"ForceShutDown called. Thread ID: {Thread.CurrentThread.ManagedThreadId}, On UI Thread: {Application.Current.Dispatcher.CheckAccess()}");

                // Show confirmation dialog
                MessageBoxResult result = msgBox.Show(Application.Current.MainWindow, "Are you sure you want to shut the program down?", MessageBoxButton.YesNo, false, "Confirm Shutdown");
                AppLogger.Info($"User prompt result: {result}");

                // Declining the prompt, or closing it with any result other than Yes, leaves the
                // application running.
                if (result == MessageBoxResult.Yes)
                {
                    AppLogger.Info($"Shutdown requested. On UI Thread: {Application.Current.Dispatcher.CheckAccess()}, Thread ID: {Thread.CurrentThread.ManagedThreadId}");

                    // Ensure shutdown is on UI thread
                    if (Application.Current.Dispatcher.CheckAccess())
                    {
                        // If on UI thread, shutdown directly
                        AppLogger.Info("Shutting down from UI thread.");
                        // WPF's `Application.Shutdown` must run on the thread that owns the
                        // dispatcher, which is why the thread check above picks between a direct
                        // call and a dispatcher call.
                        Application.Current.Shutdown();
                    }
                    else
                    {
                        // If not on UI thread, invoke on the UI thread
                        AppLogger.Info("Shutting down from non-UI thread. Invoking on dispatcher.");
                        // `Dispatcher.Invoke` blocks this thread until the UI thread has processed
                        // the shutdown call.
                        Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown());
                    }
                }
            }
            catch (Exception e)
            {
                Notifier.ErrorPH("An error occured whilst Shutting Down. Please contact Support!");
                AppLogger.Error("An error occured whilst Shutting Down: " + e.Message);
                AppLogger.Error("Stack trace: " + e.StackTrace);
            }
        }

        public static void OpenErrorLogFile()
        {
            // The public static method can be called directly as well as through `LogFileCommand`.
            SystemLogging.OpenPharmacyHaloDirectory();
        }

        private void CustomerUtilitiesSearch()
        {
            try
            {
                var window = new CustomerUtilities();
                window.ShowDialogPH();
            }
            catch (Exception e)
            {
                Notifier.ErrorPH("An error occured whilst opening Customer Search. Please contact Support!");
                AppLogger.Error("An error occured whilst opening Customer Search: " + e.Message);
            }
        }

        private void DAASettings()
        {
            try
            {
                // The settings dialog opens only after password validation succeeds. Otherwise the
                // method returns silently.
                if (!Validator.ValidatePassword(true))
                    return;

                var DAASettingsForm = new frmDAASettings();
                DAASettingsForm.ShowDialogPH();

                // If the Webbit window is open, its view model is refreshed so that it picks up
                // changes saved in the DAA dialog. An exception from the cast or the refresh is
                // caught by the handler below.
                if (PHSubWindows.WebbitWindow != null)
                {
                    var WebbitVM = (Webbit.ViewModels.Dashboard.DashboardViewModel)PHSubWindows.WebbitWindow.DataContext;
                    WebbitVM.RefreshWebbitSettings();
                    WebbitVM.RefreshDAANotification();
                }
            }
            catch (Exception e)
            {
                Notifier.ErrorPH("An error occured whilst opening DAA Settings. Please contact Support!");
                AppLogger.Error("An error occured whilst opening DAA Settings: " + e.Message);
            }
        }
        public Visibility DAAButton_Vis
        {
            get
            {
                // The button shows when any one of the three display-icon flags is set.
                return PHSettings.WebbitDisplayIcon || PHSettings.WebbitLiteDisplayIcon || PHSettings.MediDropDisplayIcon ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public void RefreshUI()
        {
            // Only these two properties are re-announced. Other flag-driven visibilities are
            // handled by `UpdateFeatureFlagVisibilities`.
            RaisePropertyChanged("DAAButton_Vis");
            RaisePropertyChanged("Vis_AllowHotfix");
        }

        private void UploadHalaxyPatient()
        {
            // The search dialog is modal, so `SelectedCustomer` is read only after the user closes
            // it.
            var search = new CustomerMultiSearch("", true, CustomerMultiSearchType.PHandDispense, true, AppNames.Quda);
            search.ShowDialogPH();
            if (search.SelectedCustomer != null)
            {
                CustomerViewModel SelCust = search.SelectedCustomer;
                // The patient is uploaded only when a customer was selected. It sends the customer
                // ID with the Medicare card number and reference.
                HalaxyService.InsertPatient(SelCust.CustomerID.Value, SelCust.MedicareCardNo, SelCust.MedicareReference);
            }

        }
        public void OpenAppSubs()
        {
            try
            {
                var transferMedicationHis = new frmAppSubscriptions();
                transferMedicationHis.ShowDialogPH();
                // `RefreshApps` is started but not awaited, so this method continues while the
                // refresh runs. `RefreshApps` catches and logs its own errors.
                RefreshApps();
                RaisePropertyChanged("DAAButton_Vis");
            }
            catch (Exception e)
            {
                Notifier.ErrorPH("An error occured whilst opening App Subs. Please contact Support!");
                AppLogger.Error("An error occured whilst opening App Subs: " + e.Message);
            }
        }
        private async Task RefreshApps()
        {
            try
            {
                // `IsBusy` is set before the background work starts and cleared in `finally`, so
                // it returns to false even when the refresh throws.
                IsBusy = true;

                // The chemist data refresh and app initialisation run on the thread pool, in that
                // order. The returned tiles come back to the awaiting context.
                var appTiles = await Task.Run(() =>
                {
                    ChemistServices.RefreshChemistData(false);
                    return AppInitiatorService.InitialiseApps();
                });

                // Tiles are applied only when the main window and its view model exist. Otherwise
                // the freshly built tiles are discarded.
                if (PHSubWindows.PHWindow?.viewModel != null)
                {
                    PHSubWindows.PHWindow.viewModel.SetApplicationTiles(appTiles);
                }

                // Feature-flag changes are broadcast after the tiles are set, whether or not a
                // main window was present.
                PHSubWindows.BroadcastFeatureFlagUpdates();

            }
            catch (Exception ex)
            {
                AppLogger.Error($"Error during refresh: {ex.Message}");
            }
            finally
            {
                IsBusy = false;
            }
        }
        public void OpenTerminalSettings()
        {
            try
            {
                var window = new frmTerminalSettings();
                window.ShowDialogPH();
            }
            catch (Exception e)
            {
                Notifier.ErrorPH("An error occured whilst opening Terminal Settings. Please contact Support!");
                AppLogger.Error("An error occured whilst opening Terminal Settings: " + e.Message);
            }
        }

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                // Assigned only by `RefreshApps`, which sets it at the start and clears it at the
                // end.
                SetProperty(ref isBusy, value);
            }
        }

        public void OpenPharmacyDetails()
        {
            try
            {
                var window = new frmProfileSettings();
                window.ShowDialogPH();
            }
            catch (Exception e)
            {
                Notifier.ErrorPH("An error occured whilst opening Pharmacy Details. Please contact Support!");
                AppLogger.Error("An error occured whilst opening Pharmacy Details: " + e.Message);
            }
        }

        public ICommand OpenModulesCommand
        {
            get { return new RelayCommand(OpenModules); }
        }
        private void OpenModules()
        {
        
            try
            {
                // The window is created first because the view model's constructor takes it.
                var window = new LRNRXModules();
                var windowVm = new LRNRXModulesViewModel(window);

                // The view model is initialised before it becomes the `DataContext`, so bindings
                // read initialised state on their first evaluation.
                windowVm.Initialise();
                window.DataContext = windowVm;

                window.ShowDialogPH();
            }
            catch (Exception e)
            {
                AppLogger.Error($"Error occured whilst opening the modules window: {e.Message}");
                Notifier.ErrorPH("Error occured whilst opening the modules window. Please contact support.");
            }


        }
            

        public void OpenIntegration()
        {
            try
            {
                var markDispDispenseForm = new frmDispense();
                // Apps are refreshed only when the dialog returns true. A false or null result
                // leaves the tiles as they were.
                if (markDispDispenseForm.ShowDialogPH() == true) RefreshApps();
            }
            catch (Exception e)
            {
                Notifier.ErrorPH("An error occured whilst opening Dispense Integration. Please contact Support!");
                AppLogger.Error("Error after dispense integration " + e.Message);
            }
        }

        public void OpenStaffList()
        {
            try
            {
                var window = new frmUserList();
                window.ShowDialogPH();
                // The local staff list is refreshed whenever the dialog closes without throwing,
                // whatever result it returned.
                StaffServices.RefreshLocalStaffList();
            }
            catch (Exception e)
            {
                Notifier.ErrorPH("An error occured whilst opening Staff List. Please contact Support!");
                AppLogger.Error("Error occured whilst opening Staff List " + e.Message);
            }
        }

        public void UpdateFeatureFlagVisibilities()
        {
            // Raises change notifications for every property derived from chemist-profile flags,
            // so bindings re-read them after the flags change.
            RaisePropertyChanged(nameof(Vis_LRNRXModlues));
            RaisePropertyChanged(nameof(DAAButton_Vis));
            RaisePropertyChanged(nameof(Vis_ShowHalaxy));
            RaisePropertyChanged(nameof(Vis_AllowHotfix));
        }

        /// <summary>
        /// Returns false both while the subscription load is still pending (null) and when no
        /// loaded subscription has `PHActiveStatus` set.
        /// </summary>
        private bool HasActiveSubscriptions => _allSubscriptions != null && _allSubscriptions.Any(sub => sub.PHActiveStatus);
        private bool IsStartupAppSuite => PHLocalSettings.RegistryLevel.StartupApp == AppNames.Hub;
        public void UpdateStartUpApp()
        {
            RaisePropertyChanged(nameof(Vis_NoStartUpApp));
        }
        public Visibility Vis_NoStartUpApp
        {
            get
            {
                // Visible only when the configured startup app equals `AppNames.Hub`.
                return IsStartupAppSuite ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public bool Vis_ShowHalaxy { get { return PHSettings.current.chemistProfile.UseHalaxy; } }
        public bool Vis_LRNRXModlues { get { return PHSettings.current.chemistProfile.UseLRNRX; } }
        /// <summary>
        /// A null `current` or null `chemistProfile` yields false, because the null-conditional
        /// chain produces null and `== true` rejects it.
        /// </summary>
        public bool Vis_AllowHotfix { get { return PHSettings.current?.chemistProfile?.AllowHotfix == true; } }

        public int TextBlockMaxWidth
        {
            get
            {
                // Returns 1024 when the registry marks the display as low resolution, and 1920
                // otherwise.
                return PHLocalSettings.RegistryLevel.isLowRes ? 1024 : 1920;
            }
        }
        public ICommand ResetQudaCommand { get; }

        public ICommand ResetWebbitCommand { get; }


        private void OpenMultiStoreManagement()
        {
            try
            {
                // Open the multi-store management window
                var multiStoreWindow = new MultiStoreManagement();
                multiStoreWindow.ShowDialogPH();

            }
            catch (Exception ex)
            {
                Notifier.ErrorPH("An error occurred whilst opening Multi-Store Management. Please contact Support!");
                AppLogger.Error($"Error occurred whilst opening Multi-Store Management: {ex.Message}");
            }
        }
        private void ExternalIntegrators()
        {
            try
            {
                var _frmExternalIntegrators = new frmExternalIntegrators();
                _frmExternalIntegrators.ShowDialogPH();
            }
            catch (Exception ex)
            {
                Notifier.ErrorPH("An error occurred whilst opening External Integrators. Please contact Support!");
                AppLogger.Error($"Error occurred whilst opening External Integrators: {ex.Message}");
            }
        }


        private async Task DownloadHotfixAsync()
        {
            try
            {
                // `ConfigureAwait(true)` resumes on the captured context, so the message box in
                // the catch block is shown from that context.
                await HotfixFlowCoordinator.RunAsync(SafeWindowFinder.GetBestWindow()).ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                AppLogger.Error($"Hotfix download flow: {ex.Message}");
                // Any exception from the hotfix flow is reported with this message.
                msgBox.Show(SafeWindowFinder.GetBestWindow(), "The hotfix download did not complete. Your Hub has not been changed.", MessageBoxButton.OK, false, "Hotfix");
            }
        }
    }

}
