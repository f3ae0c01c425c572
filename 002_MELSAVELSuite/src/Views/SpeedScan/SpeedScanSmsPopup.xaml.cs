using MELSAVEL.Suite.ViewModels.SpeedScan;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MELSAVEL.Suite.Views.SpeedScan
{
    /// <summary>
    /// Interaction logic for SpeedScanSmsPopup.xaml
    /// </summary>
    public partial class SpeedScanSmsPopup : Window
    {
        /// <summary>
        /// The view model is built with this window before InitializeComponent, so the bindings
        /// find it as soon as the XAML loads.
        /// </summary>
        public SpeedScanSmsPopup()
        {
            // Create and set the ViewModel
            SpeedScanSmsPopupViewModel viewModel = new SpeedScanSmsPopupViewModel(this);
            DataContext = viewModel;

            InitializeComponent();

            // Keeps the popup above the hub and other windows so it can be used during scanning.
            Topmost = true;
        }

        // Settings button: the terminal (pop-out) and dispense settings its warnings point to
        private void btnSettings_Click(object sender, RoutedEventArgs e) => new Settings.frmSettings { Owner = this }.ShowDialog();

        // Event handler for Enter key in the SMS script number box
        private void txtScriptNumberSMS_KeyDown(object sender, KeyEventArgs e)
        {

            // Key.Return is the main Enter key; each box sends Enter to its own command.
            if (e.Key == Key.Return)
            {
                // The hard cast assumes DataContext is never replaced; any other object throws
                // here.
                SpeedScanSmsPopupViewModel viewModel = (SpeedScanSmsPopupViewModel)DataContext;

                // Call the matching method on the ViewModel
                viewModel.SpeedScanSMS();

                // Mark the event as handled to prevent the default behavior (e.g., newline in a TextBox)
                e.Handled = true;
            }
        }

        // Event handler for Enter key in the order script number box
        private void txtScriptNumber_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                SpeedScanSmsPopupViewModel viewModel = (SpeedScanSmsPopupViewModel)DataContext;

                // Call the matching method on the ViewModel
                viewModel.CreateSpeedScanOrder();

                // Mark the event as handled to prevent the default behavior (e.g., newline in a TextBox)
                e.Handled = true;
            }
        }

        // Event handler for Enter key in the HaloPay box
        private void txtHaloPay_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Return)
            {
                SpeedScanSmsPopupViewModel viewModel = (SpeedScanSmsPopupViewModel)DataContext;

                // Call the matching method on the ViewModel
                viewModel.HaloPayRequest();

                // Mark the event as handled to prevent the default behavior (e.g., newline in a TextBox)
                e.Handled = true;
            }
        }

    }
}
