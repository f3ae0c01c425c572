using System.Windows;
using MELSAVEL.Suite.ViewModels.InputBox;

namespace MELSAVEL.Suite.Views.Common
{
    /// <summary>
    /// The input box, bound to InputBoxViewModel: OK with an empty answer only warns.
    /// </summary>
    public partial class frmInputBox : Window
    {
        public frmInputBox()
        {
            InitializeComponent();
        }

        /// <summary>Returns the answer, or null when cancelled or closed.</summary>
        public static string Ask(Window owner, string message, string currentText = "")
        {
            var window = new frmInputBox();
            var vm = new InputBoxViewModel(message, window, currentText);
            window.DataContext = vm;
            if (owner != null && owner.IsVisible)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            window.ShowDialog();
            return vm.Result == MessageBoxResult.OK ? vm.Answer : null;
        }
    }
}
