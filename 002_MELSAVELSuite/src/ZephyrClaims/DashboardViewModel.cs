/*
 * Backs the ZephyrClaims dashboard. Initialise reports a loading step and loads the claims list,
 * and the base class calls LoadData again for socket events whose names start with
 * "ZephyrClaims.". ProviderNumber reads the shared ZephyrSettings.Current on each access.
 */
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Suite.ViewModels.Modules;
using RestSharp;
using System.Collections.Generic;
using ZephyrClaims.Models;

namespace ZephyrClaims
{
    /// <summary>The ZephyrClaims dashboard: the chemist's claims.</summary>
    public class DashboardViewModel : ModuleDashboardViewModel
    {
        private List<Claim> claims = new List<Claim>();

        public DashboardViewModel() : base("ZephyrClaims.") { }

        /// <summary>Loads the list; the settings are the ones ZephyrEventService.Start loaded at login.</summary>
        public void Initialise()
        {
            Report(LoadingProcess.ZephyrSettings);
            LoadData();
        }

        /// <summary>
        /// A null result becomes an empty list, so Claims is never null.
        /// </summary>
        protected override void LoadData() =>
            Claims = ApiService.Select<List<Claim>>(Method.Get, ZephyrClaimsCalls.Claims) ?? new List<Claim>();

        public string ProviderNumber => ZephyrSettings.Current.ProviderNumber;

        public List<Claim> Claims
        {
            get => claims;
            private set => SetProperty(ref claims, value);
        }
    }
}
