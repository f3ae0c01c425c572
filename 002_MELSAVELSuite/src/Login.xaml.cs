using System.Windows;
using System.Windows.Controls;
using MELSAVEL.Suite.ViewModels;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// The login window, bound to LoginViewModel (which starts the boot itself when autoLogin is
    /// set). The password box is not bindable, so its SecurePassword is handed over on each change.
    /// </summary>
    public partial class Login : Window
    {
        private readonly LoginViewModel viewModel;

        public Login()
        {
            InitializeComponent();
            viewModel = new LoginViewModel(this) { SecurePassword = txtPassword.SecurePassword };
            DataContext = viewModel;
        }

        private void Password_PasswordChanged(object sender, RoutedEventArgs e)
        {
            viewModel.SecurePassword = txtPassword.SecurePassword;
        }
    }
}
