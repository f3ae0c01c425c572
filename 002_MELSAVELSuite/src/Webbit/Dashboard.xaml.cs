using System.Windows.Controls;

namespace Webbit
{
    /// <summary>The Webbit dashboard; its DataContext is Webbit.ViewModels.Dashboard.DashboardViewModel.</summary>
    public partial class Dashboard : UserControl
    {
        public Dashboard()
        {
            InitializeComponent();
        }
    }
}
