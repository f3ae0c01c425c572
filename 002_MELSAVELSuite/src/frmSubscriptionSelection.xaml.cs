using System.Windows;
using MELSAVEL.Common.Enums;
using MELSAVEL.Suite.ViewModels;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// Plan, coupon and referral choice for one app's subscription (SubscriptionSelectionViewModel).
    /// </summary>
    public partial class frmSubscriptionSelection : Window
    {
        public frmSubscriptionSelection(AppNames app, bool hadPreviousSub)
        {
            InitializeComponent();
            DataContext = new SubscriptionSelectionViewModel(app, hadPreviousSub, this);
        }
    }
}
