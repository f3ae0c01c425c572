using System.Windows.Controls;

namespace HaloText
{
    /// <summary>The HaloText dashboard and message desk; its DataContext is HaloText.DashboardViewModel.</summary>
    public partial class Dashboard : UserControl
    {
        public Dashboard()
        {
            InitializeComponent();
        }
    }
}
