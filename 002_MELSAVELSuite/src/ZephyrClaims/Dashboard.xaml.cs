using System.Windows.Controls;

namespace ZephyrClaims
{
    /// <summary>The ZephyrClaims dashboard; its DataContext is ZephyrClaims.DashboardViewModel.</summary>
    public partial class Dashboard : UserControl
    {
        public Dashboard()
        {
            InitializeComponent();
        }
    }
}
