/*
 * Sets the sign-up view model's accept flags from the boxes on every change. The phone flag needs
 * exactly ten characters that Utility.IsAllNumbers accepts. The email flag comes from the resolved
 * IEmailValidator. A password change stores the secure password, copies PasswordValid into
 * passSyntaxAccept and compares the two boxes.
 */
using MELSAVEL.Common.Models.Validators;
using MELSAVEL.IOC.Autofac;
using MELSAVEL.Suite.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// Sign-up form; the boxes set the view model's accept flags, which Sign up checks in turn.
    /// </summary>
    public partial class frmSignup : Window
    {
        private readonly SignupViewModel viewModel;

        public frmSignup()
        {
            InitializeComponent();
            DataContext = viewModel = new SignupViewModel(this);
        }

        private void Phone_Changed(object sender, TextChangedEventArgs e)
        {
            viewModel.phoneAccept = txtPhone.Text.Length == 10 && Utility.IsAllNumbers(txtPhone.Text);
        }

        private void Email_Changed(object sender, TextChangedEventArgs e)
        {
            viewModel.emailAccept = AutofacServiceLocator.Instance.Resolve<IEmailValidator>().IsValid(txtEmail.Text.Replace(" ", ""));
        }

        private void Password_Changed(object sender, RoutedEventArgs e)
        {
            viewModel.SecurePassword = pbPassword.SecurePassword;
            viewModel.passSyntaxAccept = viewModel.PasswordValid;
            // This flag holds only the match between the two boxes, and the rule check stays in
            // passSyntaxAccept. The reset form differs: it folds both into passAccept.
            viewModel.passAccept = pbPassword.Password == pbConfirm.Password;
        }
    }
}
