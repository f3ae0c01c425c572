using HaloPay.Model;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Suite.ViewModels.Modules;
using RestSharp;
using System.Collections.Generic;

namespace HaloPay
{
    /// <summary>The HaloPay dashboard: the payment requests and their state.</summary>
    public class DashboardViewModel : ModuleDashboardViewModel
    {
        private List<Transaction> transactions = new List<Transaction>();

        public DashboardViewModel() : base("HaloPay.") { }

        /// <summary>Loads the list; the settings are the ones HaloPayEventService.Start loaded at login.</summary>
        public void Initialise()
        {
            Report(LoadingProcess.HaloPaySettings);
            LoadData();
        }

        protected override void LoadData() =>
            Transactions = ApiService.Select<List<Transaction>>(Method.Get, HaloPayCalls.Transactions) ?? new List<Transaction>();

        public List<Transaction> Transactions
        {
            get => transactions;
            private set => SetProperty(ref transactions, value);
        }
    }
}
