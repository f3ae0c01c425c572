using System.Windows;
using System.Windows.Controls;

using CommunityToolkit.Mvvm.ComponentModel;

namespace MELSAVEL.Suite.Views.Common
{
    public partial class LoginLoading : Window
    {
        public LoginLoading()
        {
            InitializeComponent();
            Loaded += MainWindow_Loaded;
        }

        /// <summary>
        /// Places the window before first render: horizontally centred in the work area, with the
        /// top 40% of the spare height down. For a 1000x800 window in a 1920x1040 work area, Left =
        /// 460 and Top = 96.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Get the working area of the screen (excluding the taskbar)
            double screenWidth = SystemParameters.WorkArea.Width;
            double screenHeight = SystemParameters.WorkArea.Height;

            // Get the window's width and height
            double windowWidth = this.Width;
            // These are the declared Width and Height; an unset size gives NaN here, and then Left
            // and Top become NaN as well.
            double windowHeight = this.Height;

            // Calculate the center position on the X-axis
            double centerX = (screenWidth - windowWidth) / 2;

            // Calculate the position on the Y-axis (40% from the top)
            double posY = (screenHeight - windowHeight) * 0.4;

            // Set the window's Left and Top properties
            Left = centerX;
            Top = posY;
        }
    }
}
