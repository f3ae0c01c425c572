/*
 * Drives the Webbit dashboard. Initialise loads the Webbit settings, then loads the packs through
 * the shared PackService, reporting loading steps before and after the pack load. Socket events
 * whose names start with "Webbit." reload the packs through LoadData. Vis_DAAWarning follows the
 * stored DAA connection flag, which RefreshDAANotification checks again.
 */
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI.HelperClasses.Dispense;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Suite.ViewModels.Modules;
using RestSharp;
using System.Collections.Generic;
using System.Windows;
using Webbit.Models;
using Webbit.Services;

namespace Webbit.ViewModels.Dashboard
{
    /// <summary>The Webbit dashboard: the DAA packs, and a warning while the DAA system is not connected.</summary>
    public class DashboardViewModel : ModuleDashboardViewModel
    {
        private WebbitSettings settings = new WebbitSettings();
        private List<Pack> packs = new List<Pack>();

        public DashboardViewModel() : base("Webbit.") { }

        public void Initialise()
        {
            RefreshWebbitSettings();
            Report(LoadingProcess.WebbitDashboard);
            LoadData();
            Report(LoadingProcess.WebbitSync);
        }

        protected override void LoadData()
        {
            PackService.Refresh();
            // Takes the list that PackService.Refresh just stored; Webbit Lite reuses this same
            // list in its Initialise when Webbit is also shown.
            Packs = PackService.Packs;
        }

        public void RefreshWebbitSettings() =>
            Settings = ApiService.Select<WebbitSettings>(Method.Get, WebbitCalls.Settings) ?? new WebbitSettings();

        /// <summary>Checks the DAA connection again, after its settings changed.</summary>
        public void RefreshDAANotification()
        {
            PHLocalSettings.DAAConnected = DAAQueries.checkDAAConnection();
            // Vis_DAAWarning is computed from the setting, so the change must be raised by hand
            // after the flag is updated.
            RaisePropertyChanged(nameof(Vis_DAAWarning));
        }

        public WebbitSettings Settings
        {
            get => settings;
            private set => SetProperty(ref settings, value);
        }

        public List<Pack> Packs
        {
            get => packs;
            private set => SetProperty(ref packs, value);
        }

        public Visibility Vis_DAAWarning => PHLocalSettings.DAAConnected ? Visibility.Collapsed : Visibility.Visible;
    }
}
