using DocLink.Models;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Suite.ViewModels.Modules;
using RestSharp;
using System.Collections.Generic;

namespace DocLink
{
    /// <summary>The DocLink dashboard: the open consults and script requests.</summary>
    public class DashboardViewModel : ModuleDashboardViewModel
    {
        private List<Appointment> requests = new List<Appointment>();

        public DashboardViewModel() : base("DocLink.") { }

        /// <summary>Loads the list; the settings are the ones DocLinkEventService.Start loaded at login.</summary>
        public void InitialiseApp()
        {
            Report(LoadingProcess.DocLinkSettings);
            LoadData();
        }

        protected override void LoadData() =>
            Requests = ApiService.Select<List<Appointment>>(Method.Get, DocLinkCalls.Requests) ?? new List<Appointment>();

        public List<Appointment> Requests
        {
            get => requests;
            private set => SetProperty(ref requests, value);
        }
    }
}
