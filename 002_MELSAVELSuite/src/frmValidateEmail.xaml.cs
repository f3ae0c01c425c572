using System.Windows;
using MELSAVEL.Common.SharedUI.NotificationManagerServices;
using MELSAVEL.Common.SharedUI.Services;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// Shown at boot while the pharmacy's email is not validated: the backend emails a code, and
    /// verified is true only once it accepts the code typed here.
    /// </summary>
    public partial class frmValidateEmail : Window
    {
        public frmValidateEmail()
        {
            InitializeComponent();
        }

        public bool verified { get; private set; }

        private void SendCode_Click(object sender, RoutedEventArgs e)
        {
            if (ApiService.Update(MELSAVEL.Common.APICalls.Chemist.SendEmailCode, null)?.result == true)
                Notifier.SuccessPH("A code has been sent to your pharmacy's email address.");
            else
                msgBox.Show(this, "The code could not be sent. Please try again or contact support.");
        }

        private void Validate_Click(object sender, RoutedEventArgs e)
        {
            string code = txtCode.Text.Trim();
            if (code.Length == 0)
            {
                Notifier.WarningPH("Please enter the code from your email.");
                return;
            }
            verified = ApiService.Update(MELSAVEL.Common.APICalls.Chemist.ValidateEmail, new { code })?.result == true;
            if (verified)
                Close();
            else
                msgBox.Show(this, "That code was not accepted. Please check your email and try again.");
        }
    }
}
