/*
 * Backs a window where the user registers another chemist on this terminal by entering a username,
 * password and terminal activation code. The bound properties raise change notifications for the
 * view. The login command checks that all three fields are filled, sends them to the multi-store
 * login call, reports the outcome in a message box and closes the owning window on success.
 */
using System.Security;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.ViewModels.Base;

namespace MELSAVEL.Suite.ViewModels
{
    public class MultiStoreLoginViewModel : ViewModelBase
    {
        private SecureString _SecurePassword;
        private string _TAC;
        private string _Username;
        private Window currentWindow;

        /// <summary>
        /// The window is kept so that message boxes can be owned by it and so that a successful
        /// login or the close command can close it.
        /// </summary>
        public MultiStoreLoginViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;
            LoginCommand = new RelayCommand(Login);
            CloseCommand = new RelayCommand(CloseWindow);
        }

        private void Login()
        {
            // The password is converted to plain text here and again for the call below. All three
            // values must be non-empty; otherwise only a warning is shown and nothing is sent.
            if (!string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(SecurePassword.SecureStringToPlainText()) &&
                !string.IsNullOrEmpty(TAC))
            {
                var loginDetails = new LoginDetails
                {
                    userName = Username,
                    TAC = TAC
                };

                // The password goes as a separate argument rather than inside the details object.
                // A true result means the chemist was registered.
                var loginResult = CylaNexAPI.MultiStoreLogin(loginDetails, SecurePassword.SecureStringToPlainText());

                if (loginResult)
                {
                    msgBox.Show(currentWindow, "New chemist registered", MessageBoxButton.OK, false);
                    CloseWindow();
                }
                else
                {
                    msgBox.Show(currentWindow, "Login Failed", MessageBoxButton.OK, false);
                }
            }
            else
            {
                NotificationManagerServices.Notifier.WarningPH("Please enter Username, Password and your Terminal Activation Code (TAC)");
            }
        }

        private void CloseWindow()
        {
            currentWindow.Close();
        }

        #region

        public SecureString SecurePassword
        {
            get => _SecurePassword;
            set
            {
                _SecurePassword = value;
                // IsPasswordEntered is computed from this property, so its change is raised here
                // too; without that, bindings to it would not refresh.
                RaisePropertyChanged("SecurePassword");
                RaisePropertyChanged("IsPasswordEntered");
            }
        }

        public bool IsPasswordEntered => SecurePassword.IsNullOrEmpty();

        public string TAC
        {
            get => _TAC;
            set
            {
                _TAC = value;
                RaisePropertyChanged("TAC");
            }
        }

        public string Username
        {
            get => _Username;
            set
            {
                _Username = value;
                RaisePropertyChanged("Username");
            }
        }

        public ICommand LoginCommand { get; }
        public ICommand CloseCommand { get; }

        /// <summary>
        /// This is a constant, so the TAC field is always shown.
        /// </summary>
        public Visibility Vis_TAC => Visibility.Visible;

        #endregion
    }
}
