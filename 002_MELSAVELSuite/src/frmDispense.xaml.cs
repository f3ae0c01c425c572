using MELSAVEL.Common;
using MELSAVEL.Common.Integration.Dispense;
using MELSAVEL.Common.SharedUI.HelperClasses.Dispense;
using MELSAVEL.IOC.Autofac;
using MELSAVEL.Suite.ViewModels.Settings;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace MELSAVEL.Suite
{
    /// <summary>
    /// Dispense integration: pick the provider and edit its site settings. Every provider the
    /// container builds is offered, starting from the configured dispense type; ShowDialog returns
    /// true after a save.
    /// </summary>
    public partial class frmDispense : Window
    {
        private readonly DispenseSettingsViewModel viewModel;
        private bool saving;

        public frmDispense()
        {
            InitializeComponent();
            var providers = Enum.GetValues(typeof(DispenseProviderIDs)).Cast<DispenseProviderIDs>()
                .Select(id => LegacyDispenseFactory.BuildCurrentDispenseProvider(AutofacServiceLocator.Instance, id))
                .Where(p => p != null).ToArray();
            viewModel = new DispenseSettingsViewModel(PHSettings.current.dispenseConnectionInfo.dispenseType, providers);
            viewModel.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(viewModel.DispenseProvider)) ShowSiteSettings(); };
            DataContext = viewModel;
            ShowSiteSettings();
        }

        /// <summary>
        /// One box per public settable property of the selected provider's site settings, bound
        /// to that settings object.
        /// </summary>
        private void ShowSiteSettings()
        {
            pnlSiteSettings.Children.Clear();
            var settings = viewModel.DispenseProvider?.SiteSettings;
            if (settings == null) return;
            foreach (var prop in settings.GetType().GetProperties().Where(p => p.CanWrite && p.GetSetMethod() != null))
            {
                var binding = new Binding(prop.Name) { Source = settings, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
                if (prop.PropertyType == typeof(bool))
                {
                    var check = new CheckBox { Content = prop.Name };
                    check.SetBinding(CheckBox.IsCheckedProperty, binding);
                    pnlSiteSettings.Children.Add(check);
                    continue;
                }
                var box = new TextBox();
                box.SetBinding(TextBox.TextProperty, binding);
                pnlSiteSettings.Children.Add(new TextBlock { Text = prop.Name });
                pnlSiteSettings.Children.Add(box);
            }
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // The view model closes the window only when the save succeeded.
            saving = true;
            viewModel.SaveCommand.Execute(this);
            saving = false;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (saving) DialogResult = true;
            base.OnClosing(e);
        }
    }
}
