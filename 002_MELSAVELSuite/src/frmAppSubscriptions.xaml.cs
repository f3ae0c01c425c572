using System.Windows;
using MELSAVEL.Suite.ViewModels;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// The app subscriptions screen (AppSubscriptionsViewModel): status, subscribe/manage per app,
    /// HaloPay setup request and the dedicated SMS number.
    /// </summary>
    public partial class frmAppSubscriptions : Window
    {
        public frmAppSubscriptions()
        {
            InitializeComponent();
            DataContext = new AppSubscriptionsViewModel();
        }
    }
}
