using System.Windows.Controls;

namespace Webbit
{
    /// <summary>The Webbit Lite dashboard; its DataContext is a WebbitLiteDashboardViewModel.</summary>
    public partial class WebbitLiteDashboard : UserControl
    {
        public WebbitLiteDashboard()
        {
            InitializeComponent();
        }
    }
}
