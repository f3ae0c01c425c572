using MELSAVEL.Suite.ViewModels;
using System.Windows.Controls;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// The hub's native settings page, shown in the main window by MainViewModel.OpenSettings.
    /// </summary>
    public partial class PHDashboard : UserControl
    {
        public PHDashboard()
        {
            InitializeComponent();
            DataContext = new PHDashboardViewModel();
        }
    }
}
