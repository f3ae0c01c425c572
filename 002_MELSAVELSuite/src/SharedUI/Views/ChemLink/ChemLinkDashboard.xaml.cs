using System.Windows.Controls;

namespace MELSAVEL.Common.SharedUI.Views.ChemLink
{
    /// <summary>The ChemLink dashboard; its DataContext is a ChemLinkChatViewModel.</summary>
    public partial class ChemLinkDashboard : UserControl
    {
        public ChemLinkDashboard()
        {
            InitializeComponent();
        }
    }
}
