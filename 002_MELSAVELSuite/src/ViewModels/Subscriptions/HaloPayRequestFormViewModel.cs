/*
 * Backs the HaloPay setup request form. The staff member passed in pre-fills the name and phone,
 * and the email, phone and ABN setters validate on each change, driving paired success and warning
 * indicators. SendCommand runs Send, which checks the form, marks the view busy, posts the request
 * through PingService on a worker thread and closes the window on success. The email and ABN
 * validators are resolved from the Autofac service locator on first use unless they were assigned
 * earlier.
 */
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Models.PHAPI;
using MELSAVEL.Common.Models.Requests;
using MELSAVEL.Common.Models.Validators;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.NotificationManagerServices;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.ViewModels.Base;
using MELSAVEL.IOC.Autofac;
using RestSharp;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace MELSAVEL.Suite.ViewModels.Subscriptions
{
    public class HaloPayRequestFormViewModel : ViewModelBase
    {
        private readonly Window _currentWindow;

        private IEmailValidator _emailValidator;
        private IABNValidator _abnValidator;

        private bool _isBusy;

        private string _staffName;
        private Staff _staff;

        private string _email;
        private string _staffPhone;
        private string _abn;

        private bool _isEmailValid = true;
        private bool _isAbnValid = true;
        private bool _isMobileValid = true;

        public HaloPayRequestFormViewModel(Window window, Staff staff)
        {
            _currentWindow = window;
            Staff = staff;
            // Runs after Staff is set, because it reads that value.
            ShowDetails();
        }

        #region Commands

        public ICommand CloseWindowCommand => new RelayCommand(CloseWindow);
        public IRelayCommand SendCommand => new AsyncRelayCommand(Send);

        #endregion

        private void ShowDetails()
        {
            if (Staff == null) return;
            // Only non-blank values are copied; assigning StaffPhone runs ValidateMobile through
            // its setter.
            if (!string.IsNullOrWhiteSpace(Staff.staffName)) StaffName = Staff.staffName;
            if (!string.IsNullOrWhiteSpace(Staff.staffPhone)) StaffPhone = Staff.staffPhone;
        }

        private async Task Send()
        {
            // Validation runs before IsBusy is set, so a rejected form never hides the content.
            if (!CheckRequirements()) return;
            IsBusy = true;

            try
            {
                var requestData = new HaloPaySetupRequest
                {
                    ABN = ABN,
                    StaffName = StaffName,
                    Mobile = StaffPhone,
                    Email = Email
                };

                // Task.Run keeps the blocking setup call off the UI thread, and the await resumes
                // for the notifications and the close.
                var result = await Task.Run(() => PingService.HaloPaySetup(requestData));
                if (!result)
                {
                    NotificationManagerServices.Notifier.ErrorPH("Failed to request HaloPay Setup!");
                    AppLogger.Error("Failed to send HaloPay request to APICalls.Chemist.HaloPaySetup");
                    // On failure the window stays open with the entered values so the user can try
                    // again.
                    return;
                }

                NotificationManagerServices.Notifier.SuccessPH("Thanks for your request for HaloPay. We will be in contact soon to help you get started.");
                CloseWindow();
                return;

            }
            catch (Exception ex)
            {
                // Any exception from building or sending the request is caught here, and only its
                // message is logged.
                AppLogger.Error("Error: " + ex.Message);
                NotificationManagerServices.Notifier.ErrorPH("Unknown error has occured. Please contact support.");
                return;
            }
            finally
            {
                // Runs on every path, including after CloseWindow on success, so the busy state is
                // always cleared.
                IsBusy = false;
            }
        }

        private bool CheckRequirements()
        {
            // Blank fields are marked invalid first. The checks below then stop at the first
            // problem: missing fields, then email, mobile and ABN in that order.
            TouchAllFields();

            if (string.IsNullOrWhiteSpace(Email) ||
                string.IsNullOrWhiteSpace(StaffPhone) ||
                string.IsNullOrWhiteSpace(ABN))
            {
                NotificationManagerServices.Notifier.WarningPH("Please complete the form. Some required fields are missing.");
                return false;
            }

            if (!IsEmailValid)
            {
                NotificationManagerServices.Notifier.WarningPH("Please enter a valid email address.");
                return false;
            }

            if (!IsMobileValid)
            {
                NotificationManagerServices.Notifier.WarningPH("Please enter a valid mobile number.");
                return false;
            }

            if (!IsAbnValid)
            {
                NotificationManagerServices.Notifier.WarningPH("Please enter a valid ABN (11 digits, no leading zero, passes ABN check).");
                return false;
            }

            return true;
        }

        private void TouchAllFields()
        {
            // Only blank fields are touched here; a filled field keeps the result of its last live
            // validation.
            if (string.IsNullOrWhiteSpace(Email))
            {
                IsEmailValid = false;
                RaisePropertyChanged(nameof(ShowEmailSuccess));
                RaisePropertyChanged(nameof(ShowEmailWarning));
            }

            if (string.IsNullOrWhiteSpace(StaffPhone))
            {
                IsMobileValid = false;
                RaisePropertyChanged(nameof(ShowMobileSuccess));
                RaisePropertyChanged(nameof(ShowMobileWarning));
            }

            if (string.IsNullOrWhiteSpace(ABN))
            {
                IsAbnValid = false;
                RaisePropertyChanged(nameof(ShowAbnSuccess));
                RaisePropertyChanged(nameof(ShowAbnWarning));
            }
        }

        // Validation methods

        public void ValidateEmail()
        {
            // A blank value counts as valid, so no warning appears before anything is typed;
            // CheckRequirements catches blanks separately.
            if (!string.IsNullOrWhiteSpace(Email))
                IsEmailValid = EmailValidator.IsValid(Email);
            else
                IsEmailValid = true;
        }

        public void ValidateMobile()
        {
            if (!string.IsNullOrWhiteSpace(StaffPhone))
                IsMobileValid = MELSAVEL.Common.SharedUI.HelperClasses.VMUtilities.PhoneNumberValidation.IsValidMobileNumber(StaffPhone);
            else
                IsMobileValid = true;
        }

        public void ValidateAbn()
        {
            if (!string.IsNullOrWhiteSpace(ABN))
                IsAbnValid = ABNValidator.IsValid(ABN);
            else
                IsAbnValid = true;
        }

        private void CloseWindow()
        {
            try
            {
                // A failure to close is logged and reported rather than thrown, so Send's success
                // path does not fall into its catch block.
                _currentWindow.Close();
            }
            catch (Exception ex)
            {
                AppLogger.Error("Error occured whilst closing the window: " + ex.Message);
                NotificationManagerServices.Notifier.ErrorPH("Error occured whilst closing the window. Please contact support.");
            }
        }

        // View conditions

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                // Vis_ShowContent is the inverse of this flag, so the content is hidden while a
                // request is in flight.
                SetProperty(ref _isBusy, value);
                RaisePropertyChanged(nameof(Vis_ShowContent));
            }
        }

        public bool Vis_ShowContent => !IsBusy;

        public string StaffName
        {
            get => _staffName;
            set => SetProperty(ref _staffName, value);
        }

        public Staff Staff
        {
            get => _staff;
            set => SetProperty(ref _staff, value);
        }

        // Validators
        public bool IsEmailValid
        {
            // Each validity setter re-raises its Show pair, because those properties are computed
            // from both the text and the flag.
            get => _isEmailValid;
            set
            {
                SetProperty(ref _isEmailValid, value);
                RaisePropertyChanged(nameof(ShowEmailSuccess));
                RaisePropertyChanged(nameof(ShowEmailWarning));
            }
        }

        public bool IsAbnValid
        {
            get => _isAbnValid;
            set
            {
                SetProperty(ref _isAbnValid, value);
                RaisePropertyChanged(nameof(ShowAbnSuccess));
                RaisePropertyChanged(nameof(ShowAbnWarning));
            }
        }

        public bool IsMobileValid
        {
            get => _isMobileValid;
            set
            {
                SetProperty(ref _isMobileValid, value);
                RaisePropertyChanged(nameof(ShowMobileSuccess));
                RaisePropertyChanged(nameof(ShowMobileWarning));
            }
        }

        // Inputs
        public string Email
        {
            get => _email;
            set
            {
                // Validation runs only when SetProperty reports that the stored value changed.
                if (SetProperty(ref _email, value))
                {
                    ValidateEmail();
                }
            }
        }

        public string StaffPhone
        {
            get => _staffPhone;
            set
            {
                if (SetProperty(ref _staffPhone, value))
                {
                    ValidateMobile();
                }
            }
        }

        public string ABN
        {
            get => _abn;
            set
            {
                // Only digits are kept, so "12 345 678 901" is stored as "12345678901". Null stays
                // null, and a value with no digits becomes "", which ValidateAbn treats as valid.
                var numeric =
                    value is null
                        ? null
                        : new string(value.Where(char.IsDigit).ToArray());

                // The stripped value is what gets compared, so typing a non-digit leaves the
                // stored ABN the same and validation is not rerun.
                if (SetProperty(ref _abn, numeric))
                {
                    ValidateAbn();
                }
            }
        }

        // UI visibility properties
        public bool ShowEmailSuccess => !string.IsNullOrWhiteSpace(Email) && IsEmailValid;
        /// <summary>
        /// Success and warning both need non-blank text, so a blank field shows neither indicator.
        /// </summary>
        public bool ShowEmailWarning => !string.IsNullOrWhiteSpace(Email) && !IsEmailValid;

        public bool ShowAbnSuccess => !string.IsNullOrWhiteSpace(ABN) && IsAbnValid;
        public bool ShowAbnWarning => !string.IsNullOrWhiteSpace(ABN) && !IsAbnValid;

        public bool ShowMobileSuccess => !string.IsNullOrWhiteSpace(StaffPhone) && IsMobileValid;
        public bool ShowMobileWarning => !string.IsNullOrWhiteSpace(StaffPhone) && !IsMobileValid;
        public IEmailValidator EmailValidator
        {
            // Resolved from the Autofac service locator on first read and then cached; if a
            // validator is assigned beforehand, the locator is never asked.
            get => _emailValidator ??= AutofacServiceLocator.Instance.Resolve<IEmailValidator>();
            set => _emailValidator = value;
        }

        public IABNValidator ABNValidator
        {
            get => _abnValidator ??= AutofacServiceLocator.Instance.Resolve<IABNValidator>();
            set => _abnValidator = value;
        }

    }
}
