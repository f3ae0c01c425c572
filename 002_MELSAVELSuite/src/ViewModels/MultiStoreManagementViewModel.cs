/*
 * Lists the chemist accounts registered on this terminal and lets the user add one, make one the
 * default or remove one. Each action writes to the account store and then rebuilds the displayed
 * list from it. Adding, changing the default and removing also tell other subscribers that the
 * accounts changed. The Chemists collection and CurrentDefaultChemist are rebuilt from the store
 * on construction and after each change rather than edited in place.
 */
using System;
using System.Collections.ObjectModel;
using System.Security;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Services.SecureTokenService;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.ViewModels.Base;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Suite.Services;
using MELSAVEL.Suite.Models.MultiStore;
 

namespace MELSAVEL.Suite.ViewModels
{
    public class MultiStoreManagementViewModel : ViewModelBase
    {
        private Window _currentWindow;

        /// <summary>
        /// This is the bound collection. It keeps its identity and is cleared and refilled, so
        /// bindings stay attached.
        /// </summary>
        public ObservableCollection<MultiStore.ChemistDisplayViewModel> Chemists { get; } = new ObservableCollection<MultiStore.ChemistDisplayViewModel> ();
        private string _currentDefaultChemist;

        public MultiStoreManagementViewModel(Window currentWindow)
        {
            _currentWindow = currentWindow;
            LoadChemists();
        }

        #region Properties

        public string CurrentDefaultChemist
        {
            get => _currentDefaultChemist;
            set => SetProperty(ref _currentDefaultChemist, value);
        }

        #endregion

        #region Commands

        /// <summary>
        /// These properties are expression-bodied, so each read builds a new RelayCommand. The
        /// parameterised ones receive the row's display view model.
        /// </summary>
        public ICommand RegisterNewChemistCommand => new RelayCommand(RegisterNewChemist);
        public ICommand SetDefaultCommand => new RelayCommand<MultiStore.ChemistDisplayViewModel>(SetDefault);
        public ICommand DeleteChemistCommand => new RelayCommand<MultiStore.ChemistDisplayViewModel>(DeleteChemist);
        public ICommand RefreshCommand => new RelayCommand(RefreshChemists);
        public ICommand CloseCommand => new RelayCommand(CloseWindow);

        #endregion

        #region Methods

        private void LoadChemists()
        {
            try
            {
                // Clearing first means a failure partway through leaves only the rows added before
                // it.
                Chemists.Clear();
                
                var accounts = AccountContext.ListAll();
                var defaultKey = AccountContext.GetDefaultKey();
                
                foreach (var account in accounts)
                {
                     // Keys are matched ignoring case. For example, accounts A, B and C with
                     // default key "b" mark B as default and not deletable, while A and C are
                     // deletable. With a single account nothing is deletable, even when it is not
                     // the default.
                     bool isDefault =
                        string.Equals(account.AccountKey, defaultKey, StringComparison.OrdinalIgnoreCase);
                    
                    // Only allow deletion if there are multiple chemists AND this isn't the default
                    bool canDelete = accounts.Count > 1 && !isDefault;
                    
                    // Create display model
                    var displayModel = new ChemistDisplayModel
                    {
                        AccountKey = account.AccountKey,
                        ChemistName = account.ChemistName,
                        LastUpdated = account.LastUpdatedUtc.ToLocalTime(),
                        IsDefault = isDefault,
                        CanDelete = canDelete
                    };
                    
                    // Map to display view model
                    var display = SuiteAutoMapper.Map<MultiStore.ChemistDisplayViewModel>(displayModel);
                    Chemists.Add(display);
                }

                // This takes the first row flagged as default. If no row matched the stored
                // default key, the header shows an empty string.
                CurrentDefaultChemist = Chemists.FirstOrDefault(c => c.IsDefault)?.ChemistName ?? "";
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the user sees a generic error instead.
                AppLogger.Error("Error loading chemists: " + ex.Message);
                NotificationManagerServices.Notifier.ErrorPH("Failed to load chemist list. Please contact support.");
            }
        }

        private void RegisterNewChemist()
        {
            try
            {
                var loginWindow = new MultiStore_Login();
                // The dialog is modal, so the refresh below runs only after the login window
                // closes. The dialog result is not checked, so the list is reloaded and
                // subscribers are notified whether or not a chemist was registered.
                var result = loginWindow.ShowDialog();
                
                RefreshChemists();
                
                // Notify all subscribers that accounts have changed
                MultiStoreAccountNotifier.NotifyAccountsChanged();
            }
            catch (Exception ex)
            {
                AppLogger.Error("Error opening multi-store login: " + ex.Message);
                NotificationManagerServices.Notifier.ErrorPH("Failed to open registration window. Please contact support.");
            }
        }

        private void SetDefault(MultiStore.ChemistDisplayViewModel chemist)
        {
            if (chemist == null) return;

            try
            {
                var result = msgBox.Show(_currentWindow,
                    $"Are you sure you want to set '{chemist.ChemistName}' as the default chemist?",
                    MessageBoxButton.YesNo,
                    false,
                    "Confirm Default Change");

                // Only an explicit Yes changes anything. The store is updated and the list is
                // rebuilt, so the IsDefault and CanDelete flags move to the new default; only then
                // are subscribers notified.
                if (result == MessageBoxResult.Yes)
                {
                    AccountContext.SetDefaultByKey(chemist.AccountKey);
                    RefreshChemists();
                    
                    NotificationManagerServices.Notifier.SuccessPH($"'{chemist.ChemistName}' is now the default chemist.");
                    
                    // Notify all subscribers that accounts have changed (default changed)
                    MultiStoreAccountNotifier.NotifyAccountsChanged();
                }
            }
            catch (Exception ex)
            {
                AppLogger.Error("Error setting default chemist: " + ex.Message);
                NotificationManagerServices.Notifier.ErrorPH("Failed to set default chemist. Please contact support.");
            }
        }

        private void DeleteChemist(MultiStore.ChemistDisplayViewModel chemist)
        {
            if (chemist == null) return;

            try
            {
                // These guards repeat the CanDelete rules from LoadChemists, so deletion is
                // refused here whatever the row's CanDelete flag says. The count is taken from the
                // displayed rows, not from a fresh store read.
                if (chemist.IsDefault)
                {
                    NotificationManagerServices.Notifier.WarningPH("Cannot delete the default chemist. Please set another chemist as default first.");
                    return;
                }

                if (Chemists.Count <= 1)
                {
                    NotificationManagerServices.Notifier.WarningPH("Cannot delete the last chemist. At least one chemist must remain registered.");
                    return;
                }

                var result = msgBox.Show(_currentWindow,
                    $"Are you sure you want to remove '{chemist.ChemistName}' from this terminal?\n\nThis action cannot be undone.",
                    MessageBoxButton.YesNo,
                    false,
                    "Confirm Deletion");

                if (result == MessageBoxResult.Yes)
                {
                    // The success message uses the name from the passed-in row, which stays
                    // readable after the refresh has replaced the collection's items.
                    AccountContext.RemoveByKey(chemist.AccountKey);
                    RefreshChemists();
                    
                    NotificationManagerServices.Notifier.SuccessPH($"'{chemist.ChemistName}' has been removed from this terminal.");
                    
                    // Notify all subscribers that accounts have changed
                    MultiStoreAccountNotifier.NotifyAccountsChanged();
                }
            }
            catch (Exception ex)
            {
                AppLogger.Error("Error deleting chemist: " + ex.Message);
                NotificationManagerServices.Notifier.ErrorPH("Failed to delete chemist. Please contact support.");
            }
        }

        private void RefreshChemists()
        {
            LoadChemists();
        }

        private void CloseWindow()
        {
            // This closes the window passed in at construction. Nothing is saved here, because
            // each change was already written to the store when it was made.
            _currentWindow.Close();
        }
        
        #endregion
    }
}
