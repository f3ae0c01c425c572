/*
 * Backs the password-reset window. `SendCode` validates the email and posts a reset request, which
 * enables the password fields. `Submit` then posts the email, the 6-character code and the new
 * password. Each assignment to `SecurePassword` re-raises the password-rule properties, and their
 * getters re-check the plain text on every read. Caps Lock state is tracked through a global input
 * hook that is attached at construction and detached when the window closes.
 */
using MELSAVEL.Common.Models.Requests;
using System;
using System.Security;
using System.Windows;
using System.Windows.Input;
using MELSAVEL.Common;
using MELSAVEL.Common.Models.Validators;
using MELSAVEL.IOC.Autofac;
using MELSAVEL.Common.ViewModels.Base;
using System.Web;
using MELSAVEL.Common.Models.PHAPI;
using Newtonsoft.Json;
using MELSAVEL.Common.APICalls;
using RestSharp;
using MELSAVEL.Common.Services;
using CommunityToolkit.Mvvm.Input;

namespace MELSAVEL.Suite.ViewModels
{
    public class ResetPasswordViewModel : ViewModelBase
    {
        private readonly Window currentWindow;
        private bool _isCapsLockOn;
        private bool _IsEnabled_Passwords;
        private SecureString _securePassword;
        /// <summary>
        /// Static, so one validator instance is shared by every instance of this view model once
        /// resolved.
        /// </summary>
        private static IEmailValidator _emailValidator;
        private string _email;
        private string _EmailCode;
        /// <summary>
        /// `Submit` proceeds only when `passAccept` is true.
        /// </summary>
        public bool passSyntaxAccept = false;
        public bool passAccept = false;

        public ResetPasswordViewModel(Window _currentWindow)
        {
            // The window must be stored before `UpdateCapsLockState` runs, because that method
            // subscribes to `currentWindow.Closed`.
            currentWindow = _currentWindow;
            UpdateCapsLockState();
        }

        private void Submit()
        {
            // Submitting requires the passAccept flag, a non-empty email, and a code of exactly 6
            // characters.
            if (passAccept && !string.IsNullOrEmpty(Email) && EmailCode?.Length == 6)
            {
                var postData = new PasswordUpdate() { email = Email, token = EmailCode };
                // The new password is converted from the `SecureString` to plain text and passed
                // alongside the email and token.
                var updatePassword = CylaNexAPI.Call(Method.Post, Password.ValidateToken, "", postData, Utility.SecureStringToPlainText(SecurePassword));

                if (!updatePassword.Result)
                {
                    msgBox.Show(currentWindow, "Error Resetting Password", MessageBoxButton.OK, false, "");
                    // After a failed reset the window stays open, so the user can correct the
                    // inputs and submit again.
                    return;
                }
                else
                {
                    msgBox.Show(currentWindow, "Your password has been updated. Please log in again with your Username and new password.", MessageBoxButton.OK, false, "");
                    // The window is closed only after a successful reset.
                    CloseWindow();
                }
            }
            else
            {
                msgBox.Show(currentWindow, "Please check you have your email, password, confirmation password and code (6 digits) supplied then try again.", MessageBoxButton.OK, false, "");
            }
        }

        private void CloseWindow()
        {
            currentWindow.Close();
        }

        private void SendCode()
        {
            // The empty check runs before the format check. For example, "" gets the "enter a
            // valid email" message, while "abc" reaches the validator and gets the format message.
            if (string.IsNullOrEmpty(Email))
            {
                msgBox.Show(currentWindow, "Please enter a valid email before proceeding", MessageBoxButton.OK, false, "");
            }
            else if (!EmailValidator.IsValid(Email))
            {
                msgBox.Show(currentWindow, "You have not entered an email address in the correct format.", MessageBoxButton.OK, false, "");
            }
            else
            {
                var emailResetCode = new EmailCodeRequest() { email = Email };
                // The request is serialised here, but the call below is given the `emailResetCode`
                // object itself.
                string json = JsonConvert.SerializeObject(emailResetCode, Formatting.Indented);

                var postEmail = CylaNexAPI.Call(Method.Post, Password.Reset, "", emailResetCode);

                if (!postEmail.Result)
                {
                    // A failed call still enables the password fields, and this message does not
                    // confirm that the address exists.
                    msgBox.Show(currentWindow, "If this email address is correct, a code will have been sent to you.", MessageBoxButton.OK, false, "");
                    IsEnabled_Passwords = true;
                    return;
                }
                else
                {
                    msgBox.Show(currentWindow, "Reset Code has been sent to your email address" + Environment.NewLine + "Create a new password below, then input the reset code to confirm your change.", MessageBoxButton.OK, false, "");                   
                    IsEnabled_Passwords = true;
                }
            }
        }

        public bool IsMinimum8Chars
        {
            get
            {
                // Each rule getter returns false for a null password and otherwise converts the
                // `SecureString` to plain text on every read.
                return SecurePassword != null && Utility.HasMinimum8Chars(Utility.SecureStringToPlainText(SecurePassword));
            }
        }

        public bool HasUpperChar
        {
            get
            {
                return SecurePassword != null && Utility.HasUpperChar(Utility.SecureStringToPlainText(SecurePassword));
            }
        }

        public bool HasLowerChar
        {
            get
            {
                return SecurePassword != null && Utility.HasLowerChar(Utility.SecureStringToPlainText(SecurePassword));
            }
        }

        public bool HasNumber
        {
            get
            {
                return SecurePassword != null && Utility.HasNumber(Utility.SecureStringToPlainText(SecurePassword));
            }
        }

        public bool PasswordValid
        {
            get
            {
                // All four rules must hold. For example, "Passw0rd" passes (8 characters, upper P,
                // lowercase letters, digit 0), while "password1" fails only `HasUpperChar`.
                return IsMinimum8Chars && HasUpperChar && HasLowerChar && HasNumber;
            }
        }

        private void UpdateCapsLockState()
        {
            // Reads the current toggle state once, so the property is correct before any key is
            // pressed.
            IsCapsLockOn = Keyboard.IsKeyToggled(Key.Capital);

            // This handler is global to the input manager, so it is removed when the window closes.
            ProcessInputEventHandler capsLockHandler = (sender, e) =>
            {
                var InputEventArgs = e.StagingItem.Input as KeyboardEventArgs;
                // Only Caps Lock key events update the state. Other input passes through the
                // handler unchanged.
                if (InputEventArgs is KeyEventArgs keyPress && keyPress.Key == Key.Capital)
                {
                    IsCapsLockOn = Keyboard.IsKeyToggled(Key.Capital);
                }
            };
            InputManager.Current.PostProcessInput += capsLockHandler;
            currentWindow.Closed += (sender, e) => InputManager.Current.PostProcessInput -= capsLockHandler;

        }

        public bool IsCapsLockOn
        {
            get
            {
                return _isCapsLockOn;
            }
            set
            {
                _isCapsLockOn = value;
                RaisePropertyChanged(nameof(IsCapsLockOn));
            }
        }
        public bool IsEnabled_Passwords
        {
            get
            {
                return _IsEnabled_Passwords;
            }
            set
            {
                _IsEnabled_Passwords = value;
                RaisePropertyChanged(nameof(IsEnabled_Passwords));
            }
        }
        public SecureString SecurePassword
        {
            get
            {
                return _securePassword;
            }
            set
            {
                _securePassword = value;
                RaisePropertyChanged(nameof(SecurePassword));
                // Replacing the password re-announces every rule property, so rule indicators
                // bound to them refresh together.
                RaiseValidationChanged();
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

        public static IEmailValidator EmailValidator
        {
            get
            {
                // Resolved lazily from the Autofac locator on first read. A value assigned through
                // the setter takes precedence and is never replaced.
                return _emailValidator ??
                    (_emailValidator = AutofacServiceLocator.Instance.Resolve<IEmailValidator>());
            }
            set
            {
                _emailValidator = value;
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                // Leading and trailing whitespace is removed before storage and validation. A null
                // value stays null.
                _email = value?.Trim();
                RaisePropertyChanged(nameof(Email));
            }
        }
        public string EmailCode
        {
            get
            {
                return _EmailCode;
            }
            set
            {
                _EmailCode = value;
                RaisePropertyChanged(nameof(EmailCode));
            }
        }

        public bool IsPasswordEntered => SecurePassword.IsNullOrEmpty();

        public ICommand SubmitCommand
        {
            // Each read builds a new `RelayCommand`. A binding that reads the property once keeps
            // that single instance.
            get { return new RelayCommand(Submit); }
        }

        public ICommand CloseCommand
        {
            get { return new RelayCommand(CloseWindow); }
        }

        public ICommand SendCodeCommand
        {
            get { return new RelayCommand(SendCode); }
        }
    }
}
