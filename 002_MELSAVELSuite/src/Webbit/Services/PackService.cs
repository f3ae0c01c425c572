using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.Services;
using RestSharp;
using System.Collections.Generic;
using Webbit.Models;

namespace Webbit.Services
{
    /// <summary>The chemist's DAA packs, one list shared by the Webbit and Webbit Lite dashboards.</summary>
    public static class PackService
    {
        public static List<Pack> Packs { get; private set; } = new List<Pack>();

        /// <summary>Reloads the packs from the backend.</summary>
        public static void Refresh() =>
            Packs = ApiService.Select<List<Pack>>(Method.Get, WebbitCalls.Packs) ?? new List<Pack>();
    }
}
