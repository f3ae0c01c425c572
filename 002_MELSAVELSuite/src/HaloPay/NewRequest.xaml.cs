using System.Windows;

namespace HaloPay
{
    /// <summary>A new payment request; its DataContext is a NewRequestViewModel.</summary>
    public partial class NewRequest : Window
    {
        public NewRequest()
        {
            InitializeComponent();
        }
    }
}
