using MELSAVEL.Suite.ViewModels;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Public so that App can open tiles through it.
        /// </summary>
        public MainViewModel viewModel;

        public MainWindow(MainViewModel _viewModel)
        {
            // Throws on null before InitializeComponent, so the XAML bindings always find a
            // DataContext.
            viewModel = _viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            DataContext = viewModel;

            InitializeComponent();

            Logging.SystemLogging.SetupLogging();
        }

        /// <summary>
        /// Handles the window closing event.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Prevent the window from closing by default
            e.Cancel = true;

            // Minimize the window to the system tray instead
            this.Hide();

            // Show a notification to indicate the app is still running
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                MELSAVEL.Common.SharedUI.NotificationManagerServices.Notifier.Info("CylaNex Hub has been minimised to your system tray");
            });

            base.OnClosing(e);
        }
    }

}
