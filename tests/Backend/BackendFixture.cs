using System;
using System.Net;
using System.Net.Sockets;
using CylaNexBackend;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Models.PHAPI;
using MELSAVEL.Common.Models.Requests;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Settings;
using MELSAVEL.IOC.Autofac;
using MELSAVEL.Suite.HelperClasses;
using RestSharp;
using Xunit;

namespace MELSAVEL.Tests.Backend
{
    /// <summary>
    /// Starts the stand-in backend on a free port, points the hub's ApiBaseUrl setting at it and builds
    /// the container as App does; at the end the user's settings and accounts are put back.
    /// </summary>
    public sealed class BackendFixture : IDisposable
    {
        public BackendServer Server { get; }
        private readonly SavedSettings savedSettings = new SavedSettings();
        private int count;

        public BackendFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = new BackendServer($"http://localhost:{port}/");
            Server.Start();
            PHLocalSettings.RegistryLevel.ApiBaseUrl = Server.BaseAddress;
            BuildContainerAsAppDoes();
        }

        // As App builds it; the hub's own assembly is left out of the module scan, which would load
        // its WPF types (absent under Mono).
        public static void BuildContainerAsAppDoes() =>
            AutofacServiceLocator.Initialize(ContainerConfig.RegisterDependencies, new[] { typeof(MELSAVEL.Common.SMS.ISMSProvider).Assembly });

        public const string Password = "Abcdefg1";

        /// <summary>Signs a new pharmacy up as the sign-up form does; returns its user name and TAC.</summary>
        public (string user, string tac) SignUp()
        {
            var user = "chem" + ++count + Guid.NewGuid().ToString("N").Substring(0, 6);
            var insert = new ChemistProfileDetails_Insert
            {
                userName = user, chemistName = "Pharmacy " + user, StaffName = "Sam", address = "1 Main St", suburb = "Town",
                postcode = "2000", state = "NSW", phone = "0400000001", email = user + "@example.com", billingEmail = user + "@example.com"
            };
            var result = CylaNexAPI.Call<PHAPIResponse>(Method.Post, MELSAVEL.Common.APICalls.Register.Insert, "", insert, Password);
            Assert.True(result.Result);
            return (user, result.TAC);
        }

        /// <summary>A signed-up pharmacy, logged in with remember-me.</summary>
        public string LoggedIn()
        {
            var (user, tac) = SignUp();
            Assert.True(CylaNexAPI.Login(new LoginDetails { userName = user, TAC = tac }, Password, true));
            return user;
        }

        public void Dispose()
        {
            Server.Dispose();
            savedSettings.Dispose();
        }
    }

    [CollectionDefinition("Backend")]
    public class BackendCollection : ICollectionFixture<BackendFixture> { }
}
