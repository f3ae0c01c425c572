using System.Windows;
using System.Windows.Controls;
using MELSAVEL.Suite.ViewModels;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// Registers another store account on this terminal (MultiStoreLoginViewModel).
    /// </summary>
    public partial class MultiStore_Login : Window
    {
        public MultiStore_Login()
        {
            InitializeComponent();
            DataContext = new MultiStoreLoginViewModel(this);
        }

        // A PasswordBox cannot be bound, so its secure text is handed to the view model here.
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ((MultiStoreLoginViewModel)DataContext).SecurePassword = ((PasswordBox)sender).SecurePassword;
        }
    }
}
