using System.Windows;

namespace MELSAVEL.Suite.Views.Common
{
    /// <summary>
    /// Window of msgBox; its DataContext is a MessageBoxViewModel, whose buttons close it.
    /// </summary>
    public partial class frmMessageBox : Window
    {
        public frmMessageBox()
        {
            InitializeComponent();
        }
    }
}
