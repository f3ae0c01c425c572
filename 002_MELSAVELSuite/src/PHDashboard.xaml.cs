using MELSAVEL.Suite.ViewModels;
using System.Windows.Controls;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// The hub's native settings page, shown in the main window by MainViewModel.OpenSettings.
    /// </summary>
    public partial class PHDashboard : UserControl
    {
        /// <summary>
        /// Public so that PHSubWindows can refresh its visibilities (RefreshUI,
        /// UpdateFeatureFlagVisibilities, UpdateStartUpApp).
        /// </summary>
        public PHDashboardViewModel viewModel;

        public PHDashboard()
        {
            InitializeComponent();
            DataContext = viewModel = new PHDashboardViewModel();
        }
    }
}
