using System.Windows;
using MELSAVEL.Suite.ViewModels;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// Lists the store accounts stored on this terminal (MultiStoreManagementViewModel).
    /// </summary>
    public partial class MultiStoreManagement : Window
    {
        public MultiStoreManagement()
        {
            InitializeComponent();
            DataContext = new MultiStoreManagementViewModel(this);
        }
    }
}
