using System.Windows.Controls;

namespace Quda
{
    /// <summary>The Quda dashboard; its DataContext is Quda.ViewModels.DashboardViewModel.</summary>
    public partial class QudaDashboard : UserControl
    {
        public QudaDashboard()
        {
            InitializeComponent();
        }
    }
}
