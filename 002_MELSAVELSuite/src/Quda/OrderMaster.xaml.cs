using System.Windows;

namespace Quda
{
    /// <summary>One order; its DataContext is an OrderMasterViewModel.</summary>
    public partial class OrderMaster : Window
    {
        public OrderMaster()
        {
            InitializeComponent();
        }
    }
}
