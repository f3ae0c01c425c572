/*
 * Drives the signup window for a new pharmacy account. The bound fields live on a ChemistViewModel
 * exposed as chemist, with ChemEmail, StaffName and the billing-email checkbox wrapping some of
 * them. The password is kept as a SecureString, and its setter refreshes the requirement flags.
 * SignUpCommand runs Signup, which validates the form, creates a Stripe customer, registers the
 * pharmacy through the API, and stores the returned Terminal Activation Code in registry-level
 * settings. It then shows instructions and closes the window, while any failure stops with a
 * notification and leaves the window open.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using MELSAVEL.Common;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Models.PHAPI;
using MELSAVEL.Common.Models.Requests;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.SharedUI.Classes;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.NotificationManagerServices;
using MELSAVEL.Common.SharedUI.ViewModels;
using MELSAVEL.Common.ViewModels.Base;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace MELSAVEL.Suite.ViewModels
{
    public class SignupViewModel : ViewModelBase
    {
        private SecureString _securePassword;
        private ChemistViewModel _chemist = new();
        /// <summary>
        /// Public acceptance flags. CheckRequiredFields refuses signup until phone, email and both
        /// password flags are true, and it checks these before any other field.
        /// </summary>
        public bool phoneAccept = false;
        public bool emailAccept = false;
        public bool passAccept = false;
        public bool passSyntaxAccept = false;
        /// <summary>
        /// Starts true, so by default the billing email mirrors the contact email.
        /// </summary>
        private bool isChecked_BillingEmail = true;

        private Window currentWindow;
        public SignupViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;
        }

        #region Password Requirements
        /// <summary>
        /// Each requirement converts the SecureString back to plain text on every read and is false
        /// while no password is set. These flags are re-read only when RaiseValidationChanged
        /// fires, which happens when a new SecureString is assigned to SecurePassword.
        /// </summary>
        public bool IsMinimum8Chars => SecurePassword != null && Utility.HasMinimum8Chars(Utility.SecureStringToPlainText(SecurePassword));
        public bool HasUpperChar => SecurePassword != null && Utility.HasUpperChar(Utility.SecureStringToPlainText(SecurePassword));
        public bool HasLowerChar => SecurePassword != null && Utility.HasLowerChar(Utility.SecureStringToPlainText(SecurePassword));
        public bool HasNumber => SecurePassword != null && Utility.HasNumber(Utility.SecureStringToPlainText(SecurePassword));
        public bool PasswordValid
        {
            get
            {
                return
                    IsMinimum8Chars &&
                    HasUpperChar &&
                    HasLowerChar &&
                    HasNumber;
            }
        }
        #endregion

        public string ChemEmail
        {
            get => chemist.email;
            set
            {
                value = value?.Replace(" ", "").Trim();
                chemist.email = value;
                // While the billing checkbox is ticked, the billing email follows each edit of the
                // contact email.
                if(IsChecked_BillingEmail)
                    chemist.billingEmail = value;
                RaisePropertyChanged(nameof(ChemEmail));
            }
        }

        public string StaffName
        {
            get => chemist.StaffName;
            set
            {
                chemist.StaffName = value;
                RaisePropertyChanged(nameof(StaffName));
            }
        }

        private void Signup()
        {
            // Order matters here: nothing reaches Stripe or the API until every field passes, and
            // the pharmacy is registered only once a Stripe customer ID exists.
            if (!CheckRequiredFields()) return;

            // The returned customer ID is stored on chemist, so it becomes part of the object that
            // createNewPharmacy maps and posts.
            chemist.stripeCusID = MELSAVEL.Common.SharedUI.HelperClasses.stripe.createStripeCus(chemist);

            if (!string.IsNullOrEmpty(chemist.stripeCusID))
            {
                var result = createNewPharmacy();
                if (result.Item1)
                {
                    // The TAC from the API response is persisted here and read back into the last
                    // message below.
                    PHLocalSettings.RegistryLevel.TAC = result.Item2;
                }
                else
                {
                    // Returning here skips CloseWindow, so the user can correct details and press
                    // sign up again, which repeats the Stripe call.
                    NotificationManagerServices.Notifier.ErrorPH("Failed to create Pharmacy Account");
                    return;
                }
            }
            else
            {
                NotificationManagerServices.Notifier.WarningPH("Failed to create Stripe account");
                return;
            }


            // Each message box is shown in turn, and the window closes only after the last one.
            msgBox.Show(currentWindow, "Your CylaNex account has been created.", MessageBoxButton.OK, false);
            msgBox.Show(currentWindow, "After logging in for the first time, click on the App Subscriptions button on the right-hand side of the settings page to choose which app you’d like to get started with.", MessageBoxButton.OK, false);
            msgBox.Show(currentWindow, "You can now install the CylaNex Hub on more terminals.", MessageBoxButton.OK, false);
            msgBox.Show(currentWindow, $"Your Terminal Activation Code (TAC) is {PHLocalSettings.RegistryLevel.TAC}. Please make a note of it, as you’ll need to enter this along with your username and password when logging in for the first time on each computer.", MessageBoxButton.OK, false);
            CloseWindow();
        }

        private void CloseWindow()
        {
            currentWindow.Close();
        }

        private (bool, string) createNewPharmacy()
        {
            var req = chemist.Map<ChemistProfileDetails_Insert>();
            // The password goes out as plain text taken from the SecureString, together with the
            // mapped insert request and an empty third argument.
            var result = CylaNexAPI.Call<PHAPIResponse>(Method.Post, APICalls.Register.Insert, "", req, Utility.SecureStringToPlainText(SecurePassword));
            if (!result.Result)
            {
                // The default for this tuple is (false, null), which Signup treats as failure.
                return default;
            }
            return (true, result.TAC);
        }

        private bool CheckRequiredFields()
        {
            // Checks run in a fixed order and stop at the first failure, so each attempt shows
            // only one warning.
            if (!phoneAccept)
            {
                ValidationRejection("Invalid phone number format.");
                return false;
            }
            else if (!emailAccept)
            {
                ValidationRejection("Error with Email Address.");
                return false;
            }
            else if (!passAccept || !passSyntaxAccept)
            {
                ValidationRejection("Your password is not secure enough, please check requirements next to password input box by hovering over the Icon");
                return false;
            }
            else if (string.IsNullOrEmpty(chemist.userName))
            {
                ValidationRejection("Please create a username");
                return false;
            }
            else if (string.IsNullOrEmpty(chemist.chemistName))
            {
                ValidationRejection("Please input Pharmacy name");
                return false;
            }
            else if (string.IsNullOrEmpty(chemist.StaffName))
            {
                ValidationRejection("Please input Staff name");
                return false;
            }
            else if (string.IsNullOrEmpty(chemist.address))
            {
                ValidationRejection("Please input address.");
                return false;
            }
            else if (string.IsNullOrEmpty(chemist.suburb))
            {
                ValidationRejection("Please input Suburb.");
                return false;
            }
            else if (string.IsNullOrEmpty(chemist.postcode))
            {
                ValidationRejection("Please input Postcode.");
                return false;
            }
            else if (string.IsNullOrEmpty(chemist.email))
            {
                ValidationRejection("Please input email.");
                return false;
            }
            else if (string.IsNullOrEmpty(chemist.billingEmail) && !IsChecked_BillingEmail)
            {
                ValidationRejection("Please input billing email.");
                return false;
            }
            else if (string.IsNullOrEmpty(chemist.phone))
            {
                ValidationRejection("Please input Phone Number.");
                return false;
            }
            else if (string.IsNullOrEmpty(chemist.state))
            {
                ValidationRejection("Please select your State.");
                return false;
            }

            return true;
        }

        private void ValidationRejection(string errorText)
        {
            NotificationManagerServices.Notifier.WarningPH(errorText);
        }

        #region Commands
        public ICommand SignUpCommand => new RelayCommand(() => Signup());
        public ICommand CancelCommand => new RelayCommand(() => CloseWindow());

        /// <summary>
        /// Supplies the choices for the State picker; an empty state fails the last required-field
        /// check.
        /// </summary>
        public List<string> States => AustralianStates.States;

        #endregion


        public ChemistViewModel chemist
        {
            get => _chemist;
            // Replacing the whole ChemistViewModel raises a change only for chemist, not for
            // ChemEmail or StaffName, which read through it.
            set
            {
                _chemist = value;
                RaisePropertyChanged(nameof(chemist));
            }
        }

        private void RaiseValidationChanged()
        {
            RaisePropertyChanged(nameof(IsMinimum8Chars));
            RaisePropertyChanged(nameof(HasUpperChar));
            RaisePropertyChanged(nameof(HasLowerChar));
            RaisePropertyChanged(nameof(HasNumber));
            RaisePropertyChanged(nameof(PasswordValid));
        }

        public SecureString SecurePassword
        {
            get => _securePassword;
            set
            {
                _securePassword = value;
                RaisePropertyChanged(nameof(SecurePassword));
                RaiseValidationChanged();
            }
        }
        public SecureString TestPassword { private get; set; }


        public bool IsChecked_BillingEmail
        {
            get => isChecked_BillingEmail;
            set
            {
                // Ticking copies the current contact email into the billing email; unticking
                // clears it, so a separate one must be entered.
                chemist.billingEmail = value ? chemist.email : string.Empty;
                RaisePropertyChanged(nameof(chemist.billingEmail));
                SetProperty(ref isChecked_BillingEmail, value);
                // The billing email field is editable only while the checkbox is unticked, so its
                // enabled state is re-raised on every change.
                RaisePropertyChanged(nameof(IsEnabled_BillingEmail));
            }
        }

        public bool IsEnabled_BillingEmail => !IsChecked_BillingEmail;
    }
}
