/*
 * Edits the pharmacy profile in a settings window. It maps the cached profile in
 * PHSettings.current into a new ChemistProfileViewModel and binds the form to that object. On save
 * it validates that object, maps it to an update request and sends it through ApiService. The
 * radio choices and the notification wait time are held in separate fields and copied in only at
 * save time. The address dialog, the review-link request and the dedicated-number dialog change
 * data outside the form, then raise change notifications so dependent text and visibility refresh.
 */
using CommunityToolkit.Mvvm.Input;
using HaloPay.Services;
using HaloText.Services;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Enums.DocLink_Enums;
using MELSAVEL.Common.Helper_Classes;
using MELSAVEL.Common.Interfaces;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Models.Requests;
using MELSAVEL.Common.Models.Validators;
using MELSAVEL.Common.ServiceHelpers;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.SharedUI.ViewModels.Settings;
using MELSAVEL.Common.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MELSAVEL.Common;
using MELSAVEL.Common.SharedUI.Classes;
using MELSAVEL.Common.APICalls;
using MELSAVEL.IOC.Autofac;

namespace MELSAVEL.Suite.ViewModels.Settings.Chemist_Profile
{
    public class ChemistProfilePageViewModel : ViewModelBase
    {
        #region Public Properties
        private string _selectedTheme;
        private bool _isBusy;
        private int _notificationWaitTime;
        private ChemistProfileViewModel _chemistProfileData;
        private bool _hideButton = false;

        private Window curWindow;
        /// <summary>
        /// Static, so once resolved one validator is shared by every instance of this page; see
        /// EmailValidator.
        /// </summary>
        private static IEmailValidator _emailValidator;

        private bool isSelected_SMSNameRadio;
        private bool isSelected_SMSResponseRadio;
        public ObservableCollection<string> Themes { get; }

        /// <summary>
        /// The theme is stored as the enum inside chemistProfileData, and this property converts it
        /// to and from the enum's description text for the combo box.
        /// </summary>
        public string SelectedTheme
        {
            get
            {
                return EnumUtilities.GetDescription(chemistProfileData.theme);
            }
            set
            {
                _selectedTheme = value;
                // Picks the enum value whose description equals the chosen text; text that matches
                // no value yields default(ThemeEnum), the enum's zero value.
                chemistProfileData.theme = Enum.GetValues(typeof(ThemeEnum))
                .Cast<ThemeEnum>()
                .FirstOrDefault(theme => EnumUtilities.GetDescription(theme) == value);

                RaisePropertyChanged(nameof(SelectedTheme));
            }
        }

        public string DedicatedPhoneNo
        {
            get { return PHSettings.current?.chemistProfile?.SMSDedicatedNumber ?? string.Empty; }
        }

        /// <summary>
        /// True when no dedicated SMS number is on record, which shows the request option instead
        /// of the number.
        /// </summary>
        public bool Vis_DedicatedNoRequest => String.IsNullOrEmpty(PHSettings.current.chemistProfile.SMSDedicatedNumber);

        #endregion

        public ChemistProfilePageViewModel(Window _curWindow)
        {
            // Runs before PHSettings.current.chemistProfile is read below, so the form starts from
            // whatever this refresh leaves there.
            ChemistServices.RefreshChemistData(false);

            curWindow = _curWindow;

            // AutoMapper builds a new object here, so form edits reach the server only through
            // SaveCommand.
            chemistProfileData = SuiteAutoMapper.Map<ChemistProfileViewModel>(PHSettings.current.chemistProfile);

            _notificationWaitTime = chemistProfileData.NotificationWaitTime;
            // The two radios start as opposites from allowSMSResponse. Only
            // IsSelected_SMSResponseRadio is written back at save; the name radio matters only to
            // validation.
            IsSelected_SMSNameRadio = !chemistProfileData.allowSMSResponse;
            IsSelected_SMSResponseRadio = chemistProfileData.allowSMSResponse;

            // Lists the descriptions of all ThemeEnum values, the same strings SelectedTheme
            // compares against.
            Themes = new ObservableCollection<string>(Enum.GetValues(typeof(ThemeEnum))
                                 .Cast<ThemeEnum>()
                                 .Select(EnumUtilities.GetDescription));
        }



        #region Commands
        /// <summary>
        /// Each read of a command property builds a new command object, and none of them keeps
        /// state between uses.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return new RelayCommand(CloseWindow); }
        }

        public ICommand SaveCommand
        {
            get { return new AsyncRelayCommand(Save); }
        }

        public ICommand ShowTACCommand
        {
            get { return new RelayCommand(ShowTAC); }
        }

        public ICommand ResetPasswordCommand
        {
            get { return new RelayCommand(ResetPassowrd); }
        }

        public ICommand RequestLinkCommand
        {
            get { return new RelayCommand(RequestButton); }
        }

        public ICommand LinkGoogleReviewCommand
        {
            get { return new RelayCommand(LinkGoogleReview); }
        }
        public ICommand RequestNumberCommand
        {
            get { return new RelayCommand(RequestNumber); }
        }
        /// <summary>
        /// Runs the same address-lookup flow as LinkGoogleReviewCommand.
        /// </summary>
        public ICommand VerifyAddressCommand
        {
            get { return new RelayCommand(LinkGoogleReview); }
        }


        #endregion

        /// <summary>
        /// Opens the subscriptions dialog modally. Once it closes, both dedicated-number properties
        /// are re-raised, because they read PHSettings directly and must reflect whatever the
        /// dialog did.
        /// </summary>
        private void RequestNumber()
        {
            try
            {
                frmAppSubscriptions window = new frmAppSubscriptions();
                window.Owner = curWindow;
                window.ShowDialog();

                RaisePropertyChanged(nameof(Vis_DedicatedNoRequest));
                RaisePropertyChanged(nameof(DedicatedPhoneNo));
            }
            catch (Exception e)
            {
                AppLogger.Error("An error occurred while requesting a dedicated phone number " + e.Message);
                NotificationManagerServices.Notifier.ErrorPH("An error occurred while processing your request. Please try again later.");
            }

        }
        /// <summary>
        /// Hides the form while a save is in progress.
        /// </summary>
        public bool Vis_ShowContent => !IsBusy;
        
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // Vis_ShowContent is derived from IsBusy, so it is raised along with it.
                this.SetProperty(ref _isBusy, value);
                RaisePropertyChanged(nameof(Vis_ShowContent));
            }
        }
        /// <summary>
        /// Edited apart from chemistProfileData and copied into it by UpdateChemistProfile.
        /// </summary>
        public int NotificationWaitTime
        {
            get { return _notificationWaitTime; }
            set
            {
                _notificationWaitTime = value;
                RaisePropertyChanged(nameof(NotificationWaitTime));
            }
        }

        #region Commands methods

        /// <summary>
        /// Validates on the UI thread, marks the page busy and sends the update on a worker thread.
        /// After that it refreshes the cached profile, reloads the theme through the service
        /// locator, and closes. The finally block clears IsBusy on every exit, including the
        /// failed-update return and any exception; exceptions are logged and reported, not
        /// rethrown.
        /// </summary>
        private async Task Save()
        {
            try
            {
                // A failed check has already shown its own warning, and this box follows it.
                if (!CheckRequiredFields())
                {
                    msgBox.Show(curWindow, "Please complete all fields", MessageBoxButton.OK, false, "");
                    return;
                }

                IsBusy = true;

                // Task.Run keeps the blocking API call off the UI thread; a false response.result
                // keeps the window open with a failure box.
                APICallResult response = await Task.Run(UpdateChemistProfile);
                if (!response.result)
                {
                    msgBox.Show(curWindow, "Failed to update chemist Profile.", MessageBoxButton.OK, false, "");
                    return;
                }

                await Task.Run(() => ChemistServices.RefreshChemistData(false));
                AutofacServiceLocator.Instance.Resolve<IThemeLoader>().LoadTheme();
                NotificationManagerServices.Notifier.SuccessPH("Pharmacy Details updated successfully.");
                CloseWindow();
            }
            catch (Exception ex)
            {
                NotificationManagerServices.Notifier.ErrorPH("An error occurred while saving the chemist profile. Please contact support.");
                AppLogger.Error("Error in Save: " + ex.Message);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Runs on a worker thread from Save. It copies the separately held radio and wait-time
        /// values into the profile first, because the mapping to ChemistProfileDetails_Update reads
        /// only chemistProfileData.
        /// </summary>
        private APICallResult UpdateChemistProfile()
        {
            chemistProfileData.allowSMSResponse = IsSelected_SMSResponseRadio;
            chemistProfileData.NotificationWaitTime = NotificationWaitTime;

            ChemistProfileDetails_Update myRequest = SuiteAutoMapper.Map<ChemistProfileDetails_Update>(chemistProfileData);

            APICallResult result = ApiService.Update(Chemist.ProfileSettings, myRequest);

            return result;
        }

        /// <summary>
        /// A profile counts as verified when it has a Google place ID, which LinkGoogleReview sets
        /// after the address dialog returns data.
        /// </summary>
        public string Text_AddressVerified => IsVerifiedAddress ? "Address Verified" : "Address Not Verified";
        public bool IsVerifiedAddress => !string.IsNullOrEmpty(chemistProfileData.GooglePlaceID);

        private void CloseWindow()
        {
            curWindow.Close();
        }

        /// <summary>
        /// Called by the phone setter on each set and by CheckRequiredFields at save, and every
        /// failing call shows its own message box.
        /// </summary>
        private bool CheckPhone(string phone)
        {
            // Exactly 10 characters are required, for example 0298765432; no number gets the same warning.
            if (phone?.Length != 10)
            {
                msgBox.Show(curWindow, "Please check your phone number" + Environment.NewLine + Environment.NewLine + "Land lines should also include area code", MessageBoxButton.OK, false, "");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Opens the address-validation dialog seeded with the pharmacy name; when
        /// GoogleAddressData comes back null, nothing changes.
        /// </summary>
        private void LinkGoogleReview()
        {
            AddressValidation window = new AddressValidation(chemistProfileData.chemistName);
            window.ShowDialog();
            if (window.GoogleAddressData != null)
            {
                // The location is copied into the local profile before the server calls, so
                // IsVerifiedAddress turns true even if both calls below fail.
                chemistProfileData.Latitude = window.GoogleAddressData.Latitude;
                chemistProfileData.Longitude = window.GoogleAddressData.Longitude;
                chemistProfileData.GooglePlaceID = window.GoogleAddressData.PlaceID;
                chemistProfileData.VerifiedFullAddress = window.GoogleAddressData.ValidatedFullAddress;


                // Google Review Link
                try
                {
                    // Kept in its own try block, so a failure here only logs a warning and address
                    // verification still runs.
                    string result = PhlinkService.CreateGoogleReviewLink();
                    chemistProfileData.GoogleReviewLink = result;
                }
                catch (Exception ex)
                {
                    ErrorLogger.Log(LogType.API, LoggerLevel.Warning, "Failed to link Google Review " + ex.Message);
                }

                // Verify Address
                try
                {
                    var Request = new ChemistVerifiedAddress_Update()
                    {
                        Latitude = window.GoogleAddressData.Latitude,
                        Longitude = window.GoogleAddressData.Longitude,
                        GooglePlaceID = window.GoogleAddressData.PlaceID,
                        VerifiedFullAddress = window.GoogleAddressData.ValidatedFullAddress
                    };
                    // Sends the verified address and refreshes the cached profile;
                    // chemistProfileData is not re-mapped, so the form keeps its local values.
                    ChemistServices.AddressVerification(Request);
                    ChemistServices.RefreshChemistData(false);
                }
                catch (Exception ex)
                {
                    ErrorLogger.Log(LogType.API, LoggerLevel.Warning, "Failed to link Google Review " + ex.Message);
                }

                // Raised after both calls so the verified text, the request button and the link
                // box reflect the new place ID and link.
                RaisePropertyChanged(nameof(Text_AddressVerified));
                RaisePropertyChanged(nameof(IsVerifiedAddress));
                RaisePropertyChanged(nameof(RequestButtonVisibility));
                RaisePropertyChanged(nameof(TextBoxVisibility));
            }
        }

        /// <summary>
        /// Opens Reset Password modally, owned by this window; only a failure to open the dialog is
        /// reported.
        /// </summary>
        private void ResetPassowrd()
        {
            try
            {
                frmResetPassword window = new frmResetPassword();
                window.Owner = curWindow;
                window.ShowDialog();
            }
            catch (Exception ex)
            {
                NotificationManagerServices.Notifier.ErrorPH("An error occured whilst opening Reset Password. Please contact Support!");
                AppLogger.Error("An error occured whilst opening Reset Password: " + ex.Message);
            }

        }

        private void ShowTAC()
        {
            // Shows the terms text held in the registry-level local settings.
            msgBox.Show(curWindow, PHLocalSettings.RegistryLevel.TAC, MessageBoxButton.OK, false, "");
        }

        /// <summary>
        /// Asks for confirmation first. The thank-you box appears only when the user pressed OK and
        /// the request succeeded; a failed request shows nothing.
        /// </summary>
        private void RequestButton()
        {
            MessageBoxResult result = msgBox.Show(curWindow, "Would you like to request Bluegate support to set up your Google review link for custom SMS templates?", MessageBoxButton.OKCancel, false, "");
            if (result == MessageBoxResult.OK)
            {
                if (RequestReviewLink())
                {
                    var message = "Thank you for requesting the Google Business Review link with Bluegate. A Support member will contact you upon completion.";
                    msgBox.Show(curWindow, message, MessageBoxButton.OK, false, "");
                }
            }
        }

        /// <summary>
        /// Needs a logged-in staff profile to send its ID, and returns false without sending
        /// anything when there is none. On success it sets HideButton, which nothing here resets,
        /// so the request button stays collapsed for this page.
        /// </summary>
        private bool RequestReviewLink()
        {
            var profile = StaffServices.GetStaffLogin();
            if (profile == null)
            {
                return false;
            }

            var request = PingService.RequestReviewLink(profile.staffID);
            if (request)
            {
                HideButton = true;
            }

            return request;
        }

        /// <summary>
        /// SelectedTheme reads from this object, so replacing it raises both properties.
        /// </summary>
        public ChemistProfileViewModel chemistProfileData
        {
            get { return _chemistProfileData; }
            set
            {
                _chemistProfileData = value;
                RaisePropertyChanged(nameof(chemistProfileData));
                RaisePropertyChanged(nameof(SelectedTheme));
            }
        }

        /// <summary>
        /// Raises both visibility properties so the request button and the link box stay in step
        /// with the flag.
        /// </summary>
        public bool HideButton
        {
            get
            {
                return _hideButton;
            }
            set
            {
                _hideButton = value;
                RaisePropertyChanged(nameof(HideButton));
                RaisePropertyChanged(nameof(RequestButtonVisibility));
                RaisePropertyChanged(nameof(TextBoxVisibility));
            }
        }
        /// <summary>
        /// Writes straight to the profile, then validates the new value and shows a box on every
        /// set that fails.
        /// </summary>
        public string email
        {
            get { return chemistProfileData.email; }
            set
            {
                chemistProfileData.email = value;
                RaisePropertyChanged(nameof(email));

                if (!emailAccept)
                {
                    msgBox.Show(curWindow, "Email Address invalid", MessageBoxButton.OK, false, "");
                }
            }
        }
        /// <summary>
        /// Writes straight to the profile and runs CheckPhone on each set, so any value that is not
        /// 10 characters long brings up the warning box.
        /// </summary>
        public string phone
        {
            get { return chemistProfileData.phone; }
            set
            {
                chemistProfileData.phone = value;
                RaisePropertyChanged(nameof(phone));
                CheckPhone(value);
            }
        }

        public double SliderStart => 0;

        /// <summary>
        /// Visible only while there is no review link and no request has been sent from this page.
        /// An empty link with HideButton false shows it; either a link or HideButton true collapses
        /// it.
        /// </summary>
        public Visibility RequestButtonVisibility
        {
            get
            {
                return (string.IsNullOrEmpty(chemistProfileData.GoogleReviewLink)
                    && !HideButton)
                    ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The reverse of link emptiness, ignoring HideButton. After a successful request with
        /// still no link, both this box and the request button are collapsed.
        /// </summary>
        public Visibility TextBoxVisibility
        {
            get
            {
                return string.IsNullOrEmpty(chemistProfileData.GoogleReviewLink) ? Visibility.Collapsed : Visibility.Visible;
            }
        }
        public List<string> States => AustralianStates.States;

        #region Helper properties
        /// <summary>
        /// Resolved from the Autofac locator on first use and then cached in the static field; the
        /// setter lets a different validator be supplied.
        /// </summary>
        public static IEmailValidator EmailValidator
        {
            get
            {
                return _emailValidator ?? (_emailValidator = AutofacServiceLocator.Instance.Resolve<IEmailValidator>());
            }
            set
            {
                _emailValidator = value;
            }
        }

        private bool emailAccept => EmailValidator.IsValid(chemistProfileData.email, false);

        /// <summary>
        /// Goes through CheckPhone, so reading it can show a message box.
        /// </summary>
        private bool phoneAccept => CheckPhone(chemistProfileData.phone);

        /// <summary>
        /// The checks run in a fixed order and return at the first failure, so only the first bad
        /// field is reported; a bad phone, for example, hides a missing suburb.
        /// </summary>
        private bool CheckRequiredFields()
        {
            // Validation
            if (!phoneAccept)
            {
                NotificationManagerServices.Notifier.WarningPH("Phone Invalid");
                return false;
            }

            if (!emailAccept)
            {
                NotificationManagerServices.Notifier.WarningPH("Email Invalid");
                return false;
            }

            if (string.IsNullOrEmpty(chemistProfileData.chemistName))
            {
                NotificationManagerServices.Notifier.WarningPH("Chemist name missing");
                return false;
            }

            if (string.IsNullOrEmpty(chemistProfileData.address))
            {
                NotificationManagerServices.Notifier.WarningPH("Address missing");
                return false;
            }

            if (string.IsNullOrEmpty(chemistProfileData.suburb))
            {
                NotificationManagerServices.Notifier.WarningPH("Suburb missing");
                return false;
            }

            if (string.IsNullOrEmpty(chemistProfileData.postcode))
            {
                NotificationManagerServices.Notifier.WarningPH("Postcode missing");
                return false;
            }

            if (chemistProfileData.state == null)
            {
                NotificationManagerServices.Notifier.WarningPH("State missing");
                return false;
            }
            
            // An SMS name is required only when the name radio is chosen, not when SMS responses
            // are allowed.
            if (IsSelected_SMSNameRadio && String.IsNullOrEmpty(chemistProfileData.chemSMSName))
            {
                NotificationManagerServices.Notifier.WarningPH("Please enter an SMS name before proceeding to update.");
                return false;
            }

            

            return true;
        }

        #endregion
        public bool IsSelected_SMSNameRadio
        {
            get { return isSelected_SMSNameRadio; }
            set { this.SetProperty(ref isSelected_SMSNameRadio, value); }
        }

        public bool IsSelected_SMSResponseRadio
        {
            get { return isSelected_SMSResponseRadio; }
            set { this.SetProperty(ref isSelected_SMSResponseRadio, value); }
        }

        #endregion
    }
}
