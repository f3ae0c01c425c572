using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI.HelperClasses.Dispense;
using System.Windows;

namespace MELSAVEL.Common.SharedUI
{
    /// <summary>
    /// DAA (dose administration aid) integration: shows the connection state and tests it again;
    /// the result is kept in PHLocalSettings.DAAConnected for Webbit to read.
    /// </summary>
    public partial class frmDAASettings : Window
    {
        public frmDAASettings()
        {
            InitializeComponent();
            ShowStatus();
        }

        private void ShowStatus()
        {
            txtStatus.Text = PHLocalSettings.DAAConnected ? "DAA system connected." : "DAA system not connected.";
        }

        private void Test_Click(object sender, RoutedEventArgs e)
        {
            PHLocalSettings.DAAConnected = DAAQueries.checkDAAConnection();
            ShowStatus();
        }
    }
}
