using System.Windows;
using MELSAVEL.Suite.ViewModels.Settings;

namespace MELSAVEL.Suite.Views.Settings
{
    /// <summary>
    /// Settings window (SettingsViewModel): terminal, dispense, pharmacy, staff, log, help.
    /// </summary>
    public partial class frmSettings : Window
    {
        public frmSettings()
        {
            InitializeComponent();
            DataContext = new SettingsViewModel(this);
        }
    }
}
