using System.Windows;
using MELSAVEL.Suite.ViewModels;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// Quda plan picker (NewSubViewModel): monthly or yearly, coupon, payment method check.
    /// </summary>
    public partial class frmNewSub : Window
    {
        public frmNewSub()
        {
            InitializeComponent();
            // Built once shown: its payment method check may open a message box owned by this window.
            Loaded += (s, e) => DataContext = new NewSubViewModel(this);
        }
    }
}
