using System.Windows;
using System.Windows.Controls;

namespace MELSAVEL.Suite.Views.Common
{
    /// <summary>
    /// Interaction logic for LoadingScreen.xaml
    /// </summary>
    public partial class LoadingScreen : Window
    {
        public LoadingScreen()
        {
            InitializeComponent();
            // Attach event handler
            Loaded += MainWindow_Loaded;
        }

        /// <summary>
        /// Same placement as AppInfoScreen: centred across the width and 40% of the way down.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Get the screen dimensions
            double screenWidth = SystemParameters.WorkArea.Width;
            double screenHeight = SystemParameters.WorkArea.Height;

            // Get the window dimensions
            double windowWidth = this.Width;
            double windowHeight = this.Height;

            // Calculate the center position
            double centerX = (screenWidth - windowWidth) / 2;
            // A window taller than the work area gives a negative Top and sits partly off-screen.
            double centerY = (screenHeight - windowHeight) * 0.4;

            // Set the window position
            this.Left = centerX;
            this.Top = centerY;
        }
    }
}
