using System.Windows;
using MELSAVEL.Common.Enums.DocLink_Enums;
using MELSAVEL.Suite.ViewModels;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// Terminal settings, bound to TerminalSetttingsViewModel; opens on the tab that the view model
    /// chose from startupTab (the tabs are in TerminalSettingsTab order).
    /// </summary>
    public partial class frmTerminalSettings : Window
    {
        public frmTerminalSettings(bool initialSetup = false, TerminalSettingsTab startupTab = TerminalSettingsTab.None)
        {
            InitializeComponent();
            var viewModel = new TerminalSetttingsViewModel(this, initialSetup, startupTab);
            DataContext = viewModel;
            tabs.SelectedIndex = (int)viewModel.SelectedTab;
        }
    }
}
