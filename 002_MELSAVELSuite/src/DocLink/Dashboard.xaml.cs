using System.Windows.Controls;

namespace DocLink
{
    /// <summary>The DocLink dashboard; its DataContext is DocLink.DashboardViewModel.</summary>
    public partial class Dashboard : UserControl
    {
        public Dashboard()
        {
            InitializeComponent();
        }
    }
}
