using MELSAVEL.Suite.ViewModels;
using System.Windows;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// Reset-password form; Submit needs passAccept, set here when both boxes match and the rules hold.
    /// </summary>
    public partial class frmResetPassword : Window
    {
        private readonly ResetPasswordViewModel viewModel;

        public frmResetPassword()
        {
            InitializeComponent();
            DataContext = viewModel = new ResetPasswordViewModel(this);
        }

        private void Password_Changed(object sender, RoutedEventArgs e)
        {
            viewModel.SecurePassword = pbPassword.SecurePassword;
            viewModel.passSyntaxAccept = viewModel.PasswordValid;
            viewModel.passAccept = viewModel.passSyntaxAccept && pbPassword.Password == pbConfirm.Password;
        }
    }
}
