using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Suite.ViewModels.Modules;
using RestSharp;
using System.Collections.Generic;
using Webbit.Models;

namespace Webbit
{
    /// <summary>Webbit Lite: the DAA packs, without the DAA system link.</summary>
    public class WebbitLiteDashboardViewModel : ModuleDashboardViewModel
    {
        private List<Pack> packs = new List<Pack>();

        public WebbitLiteDashboardViewModel() : base("Webbit.") { }

        public void Initialise()
        {
            LoadData();
            Report(LoadingProcess.WebbitDashboard);
        }

        protected override void LoadData() =>
            Packs = ApiService.Select<List<Pack>>(Method.Get, WebbitCalls.Packs) ?? new List<Pack>();

        public List<Pack> Packs
        {
            get => packs;
            private set => SetProperty(ref packs, value);
        }
    }
}
