using System.Windows.Controls;

namespace HaloPay
{
    /// <summary>The HaloPay dashboard; its DataContext is HaloPay.DashboardViewModel.</summary>
    public partial class Dashboard : UserControl
    {
        public Dashboard()
        {
            InitializeComponent();
        }
    }
}
