using MELSAVEL.Common;
using MELSAVEL.Common.Enums;
using MELSAVEL.Suite.ViewModels.Modules;
using System.Collections.Generic;
using Webbit.Models;
using Webbit.Services;

namespace Webbit
{
    /// <summary>Webbit Lite: the DAA packs, without the DAA system link.</summary>
    public class WebbitLiteDashboardViewModel : ModuleDashboardViewModel
    {
        private List<Pack> packs = new List<Pack>();

        public WebbitLiteDashboardViewModel() : base("Webbit.") { }

        public void Initialise()
        {
            // With Webbit on too, its dashboard, built just before this one at login, has loaded the packs.
            if (PHSettings.WebbitDisplayIcon)
                Packs = PackService.Packs;
            else
                LoadData();
            Report(LoadingProcess.WebbitDashboard);
        }

        protected override void LoadData()
        {
            PackService.Refresh();
            Packs = PackService.Packs;
        }

        public List<Pack> Packs
        {
            get => packs;
            private set => SetProperty(ref packs, value);
        }
    }
}
