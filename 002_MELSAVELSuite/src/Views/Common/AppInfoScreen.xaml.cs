using MELSAVEL.Suite.ViewModels;
using MELSAVEL.Suite.ViewModels.Common;
using System.Windows;
using System.Windows.Controls;

namespace MELSAVEL.Suite.Views.Common
{
    /// <summary>
    /// Interaction logic for AppInfoScreen.xaml
    /// </summary>
    public partial class AppInfoScreen : Window
    {
        public AppInfoScreen()
        {
            InitializeComponent();

            // Set the DataContext to the AppInfoViewModel
            DataContext = new AppInfoViewModel(this);
            // Attach event handler
            Loaded += MainWindow_Loaded;
        }

        /// <summary>
        /// Runs on Loaded because Width and Height are needed before the window can be placed.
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
            // Sits 40% down instead of at the centre; e.g. on a 1040-high work area with a
            // 400-high window, Top is 256 rather than 320. This uses the primary work area and
            // ignores its offset.
            double centerY = (screenHeight - windowHeight) * 0.4;

            // Set the window position
            this.Left = centerX;
            this.Top = centerY;
        }
    }
}
