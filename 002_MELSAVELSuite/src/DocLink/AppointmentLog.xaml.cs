using System.Windows;

namespace DocLink
{
    /// <summary>The appointment log; its DataContext is a TransactionListViewModel.</summary>
    public partial class AppointmentLog : Window
    {
        public AppointmentLog()
        {
            InitializeComponent();
        }
    }
}
