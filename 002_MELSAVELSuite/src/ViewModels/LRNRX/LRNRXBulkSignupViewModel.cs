/*
 * Backs a WPF window that lists staff and lets the user send LRNRX setup SMS messages to one staff
 * member or to a selected group. Staff are fetched through ApiService with an active-only flag
 * taken from ShowInactive, mapped to StaffViewModel rows and read back through the default
 * collection view. Checkbox and select-all actions change isSelected only on rows with a phone and
 * no LRNRXID. The bulk send then filters the selected rows again, asks for confirmation and sends
 * off the UI thread. Sending and editing details both reload the list afterwards.
 */
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.SharedUI.Classes;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.SharedUI.ViewModels;
using MELSAVEL.Common.ViewModels.Base;
using Quda.HelperClasses.VMUtilities;
using RestSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;


namespace MELSAVEL.Suite.ViewModels.LRNRX
{
    public class LRNRXBulkSignupViewModel : ViewModelBase
    {
        /// <summary>
        /// The window this model serves: it owns the staff details dialog and the confirmation box,
        /// and CloseWindowCommand closes it.
        /// </summary>
        private readonly Window _currentWindow;
        private bool _selectAllState;

        private bool showInactive;
        private ObservableCollection<StaffViewModel> staffList;
        /// <summary>
        /// One helper instance is reused for every checkbox click and every select-all call.
        /// </summary>
        private readonly SelectionHelper<StaffViewModel> _selection = new SelectionHelper<StaffViewModel>();
        private bool isBusy;

        /// <summary>
        /// The list is loaded at construction, so the rows exist before the window binds to them.
        /// </summary>
        public LRNRXBulkSignupViewModel(Window window)
        {
            _currentWindow = window;
            LoadStaffData();
            

        }

        /// <summary>
        /// Each getter builds a new command, and none has can-execute logic, so the handlers do
        /// their own checks.
        /// </summary>
        public ICommand SelectAllCommand => new RelayCommand(() => SelectAllOrNone());
        public ICommand CheckBoxClickedCommand => new RelayCommand<StaffViewModel>(OnCheckBoxClicked);
        public ICommand CloseWindowCommand => new RelayCommand(CloseWindow);
        public ICommand RefreshCommand => new RelayCommand(LoadStaffData);
        public ICommand LRNRXTermsCommand => new RelayCommand(LRNRXTerms);
        public ICommand ToggleShowInactiveCommand => new RelayCommand(() => ShowInactive = !ShowInactive);
        public ICommand SignUpSingleCommand => new RelayCommand<StaffViewModel>(SignUpSingle);
        public IAsyncRelayCommand BulkSignUpSelectedCommand => new AsyncRelayCommand(BulkSignUpSelectedAsync);
        public ICommand AddPhoneCommand => new RelayCommand<StaffViewModel>(AddPhone);

        private void LRNRXTerms()
        {
            URLOpener.Open("https://lrnrx.co/legals");
        }

        /// <summary>
        /// Opens the user dialog for one row and reloads the list after it closes; any exception is
        /// logged and shown as an error notification.
        /// </summary>
        private void AddPhone (StaffViewModel staff)
        {
            try
            {
                if (staff == null)
                {
                    NotificationManagerServices.Notifier.WarningPH("No staff selected.");
                    return;
                }
                // The user dialog is opened by staffID, so a row without an ID is turned away
                // here.
                if (staff.staffID == null)
                {
                    NotificationManagerServices.Notifier.WarningPH("Please save the staff member before editing details.");
                    return;
                }


                // Owner ties the modal dialog to this window; ShowDialog blocks until it closes,
                // so the reload below picks up any saved phone change.
                var win = new MELSAVEL.Common.SharedUI.frmUser(staff.staffID) { Owner = _currentWindow };
                win.ShowDialog();
                
                // Refresh after the details window is closed
                LoadStaffData();
            }
            catch (Exception ex)
            {
                AppLogger.Error("Failed to open Staff details: " + ex.Message);
                NotificationManagerServices.Notifier.ErrorPH("Couldn't open the staff details screen. Please contact support.");
            }
        }



        /// <summary>
        /// Busy is raised while rows are read and again during the send; the finally clears it on
        /// every exit, including the early returns.
        /// </summary>
        private async Task BulkSignUpSelectedAsync()
        {
            try
            {
                IsBusy = true;
                // Rows are read through the collection view rather than StaffList, so any filter
                // or sort on the view applies; a null view gives an empty list.
                var items = DisplayedList?.Cast<StaffViewModel>().ToList() ?? new List<StaffViewModel>();
                int selectedCount = items.Count(s => s != null && s.isSelected);
                // Two counts choose the warning: 4 selected with 2 having a phone and an ID gives
                // selectedCount 4 and eligible 2, and the send goes ahead for those 2; 0 selected
                // warns about selection, and 4 selected with none eligible warns about phones.
                var eligible = items.Where(s => s != null && s.isSelected && !string.IsNullOrWhiteSpace(s.staffPhone) && s.staffID != null).ToList();
                if (selectedCount == 0)
                {
                    IsBusy = false;
                    NotificationManagerServices.Notifier.WarningPH("No staff selected.");
                    return;
                }
                if (eligible.Count == 0)
                {
                    IsBusy = false;
                    NotificationManagerServices.Notifier.WarningPH("No selected staff have a phone number.");
                    return;
                }
                // Busy is cleared before the modal prompt, so the content stays visible while the
                // user decides.
                IsBusy = false;
                // Confirmation message
                string confirmMessage = "This action will send SMS messages to the selected staff.\n\nDo you want to continue?";
                var result = msgBox.Show(_currentWindow, confirmMessage, MessageBoxButton.YesNo, false, "Confirm send");
                if (result != MessageBoxResult.Yes)
                    return;

                // Resolve sender once (current logged-in staff), not from row item
                var curStaff = StaffServices.GetStaffLogin();
                if (curStaff == null)
                {
                    NotificationManagerServices.Notifier.WarningPH("Unable to determine the current staff user.");
                    return;
                }
                IsBusy = true;
                // Every eligible row has a non-null staffID, so Value is set here; Distinct keeps
                // one entry per ID.
                var idList = eligible.Select(s => s.staffID.Value).Distinct().ToList();
                // The send runs on a thread-pool thread so the window stays responsive, and the
                // current user's name is passed along with the ID list.
                await Task.Run(() => LRNRXService.SendStaffSetupMessages(idList, curStaff.staffName));
                // The reload replaces every row object, and the success count is taken from the
                // eligible rows.
                LoadStaffData();
                NotificationManagerServices.Notifier.SuccessPH(
                    $"Setup SMS sent to {eligible.Count} staff.");

                
            }
            catch (Exception ex)
            {
                AppLogger.Error("Bulk LRNRX signup failed: " + ex.Message);
                NotificationManagerServices.Notifier.ErrorPH("Couldn't send setup SMS to the selected staff. Please try again.");
            }
            finally { IsBusy = false; }
        }

        /// <summary>
        /// Single-row send runs on the UI thread, with no confirmation prompt and no busy state,
        /// and passes only the ID list to SendStaffSetupMessages.
        /// </summary>
        private void SignUpSingle(StaffViewModel staff)
        {
            if (staff == null) return;
            try
            {
                // Resolve one staffID (single-item flow)
                if (staff.staffID == null)
                {
                    NotificationManagerServices.Notifier.ErrorPH("This staff member doesn't have an ID yet.");
                    return;
                }
                int id = staff.staffID.Value;
                LRNRXService.SendStaffSetupMessages(new List<int>() { id });
                NotificationManagerServices.Notifier.SuccessPH($"Setup SMS sent to {staff.staffName}.");

                LoadStaffData();

            }
            catch (Exception ex)
            {
                AppLogger.Error($"LRNRX signup failed for staffID {staff?.staffID}: {ex.Message}");
                NotificationManagerServices.Notifier.ErrorPH("Couldn't send the setup SMS. Please try again.");
            }
        }


        /// <summary>
        /// Replaces StaffList with a new collection each time, so DisplayedList refers to a new
        /// view after every load.
        /// </summary>
        private void LoadStaffData()
        {
            try
            {
                // ShowInactive false gives onlyActive true, and the API gets the string "True";
                // ShowInactive true sends "False".
                bool onlyActive = !ShowInactive;
                var staffData = ApiService.Select<List<Staff>>(Method.Get, StaffCalls.GetList, onlyActive.ToString(), null);
                var staffViewData = SharedUIAutoMapper.Map<List<StaffViewModel>>(staffData);
                StaffList = new ObservableCollection<StaffViewModel>(staffViewData);
                // The shared staff cache is updated only from an active-only load, so showing
                // inactive staff keeps them out of PHSettings.
                if (onlyActive)
                    PHSettings.current.staffData = staffData;
            }
            catch (Exception ex)
            {
                AppLogger.Error("Failed to load staff: " + ex.Message);
                NotificationManagerServices.Notifier.ErrorPH("Couldn't load staff list. Please contact support.");
                // On failure the list is set to an empty collection rather than left as it was, so
                // the view and LINQ reads over it still work.
                StaffList = new ObservableCollection<StaffViewModel>();
            }
        }

        #region Event Window Events
        private void CloseWindow()
        {
            try
            {
                _currentWindow.Close();
            }
            catch (Exception ex)
            {
                AppLogger.Error("Error occured whilst closing the window: " + ex.Message);
                NotificationManagerServices.Notifier.ErrorPH("Error occured whilst closing the window. Please contact support.");
            }
        }
        #endregion

        #region Selection / CheckBox
        /// <summary>
        /// A row can be selected only with a non-blank phone and no LRNRXID; any other row keeps
        /// its isSelected value when select-all or a click reaches it.
        /// </summary>
        private static bool CanBeSelected(StaffViewModel s) =>
                s != null
                && !string.IsNullOrWhiteSpace(s.staffPhone) 
                && s.LRNRXID == null;

        /// <summary>
        /// Applies SelectAllState to the displayed rows through the helper, and each row passes
        /// through CanBeSelected in the callback.
        /// </summary>
        private void SelectAllOrNone()
        {
            try
            {
                var source = DisplayedList?.Cast<StaffViewModel>().ToList()
                             ?? new List<StaffViewModel>();
                _selection.SelectAllOrNone(
                    source,
                    SelectAllState,
                    (item, state) =>
                    {
                        if (CanBeSelected(item))
                            item.isSelected = state;
                    });
            }
            catch (Exception ex)
            {
                AppLogger.Error(ex.Message);
                NotificationManagerServices.Notifier.ErrorPH("An error occurred while selecting/deselecting all staff. Please contact support.");
            }
        }

        private void OnCheckBoxClicked(StaffViewModel clickedItem)
        {
            try
            {
                // Shift is read from the keyboard at click time and handed to the helper together
                // with the clicked row and a getter for its state.
                bool isShiftHeld = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
                var source = DisplayedList?.Cast<StaffViewModel>().ToList()
                             ?? new List<StaffViewModel>();
                _selection.HandleClick(
                    source,
                    clickedItem,
                    isShiftHeld,
                    itm => itm.isSelected,
                    (itm, state) =>
                    {
                        if (CanBeSelected(itm))
                            itm.isSelected = state;
                    });
            }
            catch (Exception ex)
            {
                AppLogger.Error(ex.Message);
                NotificationManagerServices.Notifier.ErrorPH("An error occurred in the checkbox selection. Please contact support.");
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Setting a new value notifies first and then runs SelectAllOrNone at once; setting the
        /// same value does nothing.
        /// </summary>
        public bool SelectAllState
        {
            get => _selectAllState;
            set
            {
                if (_selectAllState == value) return;
                _selectAllState = value;
                RaisePropertyChanged(nameof(SelectAllState));
                SelectAllOrNone();
            }
        }

        /// <summary>
        /// Computed from StaffList on each access; CollectionViewSource returns the same view for
        /// the same collection, and null while StaffList is null, which the callers' null checks
        /// cover.
        /// </summary>
        public ICollectionView DisplayedList =>
            CollectionViewSource.GetDefaultView(StaffList);


        public bool ShowInactive
        {
            get => showInactive;
            set
            {
                if (showInactive == value) return;
                showInactive = value;
                RaisePropertyChanged(nameof(ShowInactive));
                // Toggling reloads at once with the new active-only flag.
                LoadStaffData();
            }
        }

        public ObservableCollection<StaffViewModel> StaffList
        {
            get => staffList;
            set
            {
                if (staffList == value) return;
                staffList = value;
                RaisePropertyChanged(nameof(StaffList));
            }
        }

        public bool IsBusy
        {
            get => isBusy;
            set
            { 
                if (isBusy == value) return; 
                isBusy = value; 
                RaisePropertyChanged(nameof(IsBusy));
                // Vis_ShowContent is the inverse of IsBusy, so it gets its own notification and
                // bound content hides while busy.
                RaisePropertyChanged(nameof(Vis_ShowContent));
            }
        }
        public bool Vis_ShowContent => 
            !IsBusy;
        
        /// <summary>
        /// True when any selected row in StaffList has a phone and an ID, the same test the bulk
        /// send uses; a null list gives false.
        /// </summary>
        public bool CanBulkSignUp
        {
            get
            {
                return StaffList?.Any(s => s.isSelected && !string.IsNullOrWhiteSpace(s.staffPhone) && s.staffID != null) ?? false;
            }
        }

        #endregion

    }
}
