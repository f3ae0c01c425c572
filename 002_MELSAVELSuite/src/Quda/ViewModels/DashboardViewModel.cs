/*
 * Backs the Quda dashboard. It loads the chemist's Quda settings and order list, opens a selected
 * order for editing, and runs speed-scan orders. Initialise must run first, because it stores the
 * settings in QudaSettings.Current before it loads the orders. The list is reloaded after the
 * order window closes or a speed-scan order is made, so saved changes show. The two speed-scan
 * inputs read the terminal settings only when their change is raised, so checkSpeedScanVis must be
 * called after those settings change.
 */
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Suite.ViewModels.Modules;
using MELSAVEL.Suite.ViewModels.SpeedScan;
using Quda.HelperClasses;
using Quda.Models;
using RestSharp;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Quda.ViewModels
{
    /// <summary>
    /// The Quda dashboard: the chemist's special orders, and the speed-scan inputs that the
    /// terminal settings switch on.
    /// </summary>
    public class DashboardViewModel : ModuleDashboardViewModel
    {
        private List<Order> orders = new List<Order>();

        public DashboardViewModel() : base("Quda.") { }

        public void Initialise()
        {
            // A null response installs empty settings, and SpeedScanViewModel then falls back to
            // its built-in SMS text.
            QudaSettings.Current = ApiService.Select<QudaSettings>(Method.Get, QudaCalls.Settings) ?? new QudaSettings();
            Report(LoadingProcess.QudaSettings);
            LoadData();
            Report(LoadingProcess.QudaDashboard);
        }

        protected override void LoadData() =>
            Orders = ApiService.Select<List<Order>>(Method.Get, QudaCalls.Orders) ?? new List<Order>();

        /// <summary>Shows or hides the speed-scan inputs after the terminal settings change.</summary>
        public void checkSpeedScanVis()
        {
            RaisePropertyChanged(nameof(Vis_SpeedScanOrder));
            RaisePropertyChanged(nameof(Vis_SpeedScanSMS));
        }

        private void OpenOrder()
        {
            if (SelectedOrder == null)
                return;
            var window = WindowHelper.GetMasterWindow();
            // The order is reopened by script number, so the window edits the backend's copy
            // rather than the list row.
            window.DataContext = new OrderMasterViewModel(window, SelectedOrder.ScriptNumber);
            window.ShowDialog();
            LoadData();
        }

        public List<Order> Orders
        {
            get => orders;
            private set => SetProperty(ref orders, value);
        }

        public Order SelectedOrder { get; set; }

        /// <summary>The speed-scan inputs run the same searches as the pop-out.</summary>
        public SpeedScanSmsPopupViewModel SpeedScan { get; } = new SpeedScanSmsPopupViewModel(null);

        public Visibility Vis_SpeedScanOrder => PHLocalSettings.RegistryLevel.speedScanOrder ? Visibility.Visible : Visibility.Collapsed;
        public Visibility Vis_SpeedScanSMS => PHLocalSettings.RegistryLevel.speedScanSMS ? Visibility.Visible : Visibility.Collapsed;

        public ICommand ScanOrderCommand => new RelayCommand(() => { SpeedScan.CreateSpeedScanOrder(); LoadData(); });
        public ICommand OpenOrderCommand => new RelayCommand(OpenOrder);
    }
}
