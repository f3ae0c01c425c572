/*
 * Checks the dispense layer in three ways. Site settings saved from one provider are carried as
 * JSON by the serializer and applied to a fresh provider. The legacy factory maps each provider ID
 * to the provider class registered in the app's container. A connection check against a port with
 * no listener reports both databases as not connected and clears the global connected flag.
 */
using MELSAVEL.Common.Integration.Dispense;
using MELSAVEL.IOC.Autofac;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI.HelperClasses.Dispense;
using MELSAVEL.Dispense.Corum;
using MELSAVEL.Dispense.FredClassic;
using MELSAVEL.Dispense.FredNext;
using MELSAVEL.Dispense.MinfoLegacy;
using MELSAVEL.Dispense.Posworks;
using MELSAVEL.Dispense.ZDispense;
using MELSAVEL.Tests.Backend;
using System;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace MELSAVEL.Tests.Dispense
{
    public class DispenseTests
    {
        [Fact]
        public void SavedSiteSettingsReachAnotherProviderThroughTheSerializer()
        {
            var serializer = new DispenseSettingsSerializer();
            var saved = new FredDispenseProvider(serializer);
            saved.Settings.ServerName = @"PHARMACY-PC\SQLEXPRESS";
            saved.Settings.DispenseDatabase = "FredDispense";
            saved.Settings.POSDatabase = "FredPOS";

            // The JSON comes from the first provider's SiteSettings and is the only thing passed
            // to the second provider, so any value that arrives there went through the serializer.
            var json = serializer.SerializeSIteSettings(saved.SiteSettings);
            var loaded = new FredDispenseProvider(serializer);
            loaded.UpdateSiteSettings(json);

            Assert.Equal(@"PHARMACY-PC\SQLEXPRESS", loaded.Settings.ServerName);
            Assert.Equal("FredDispense", loaded.Settings.DispenseDatabase);
            Assert.Equal("FredPOS", loaded.Settings.POSDatabase);
            Assert.True(loaded.SiteSettings.IsComplete);

            // Applying an empty string afterwards leaves the site settings incomplete rather than
            // keeping the values loaded before.
            loaded.UpdateSiteSettings(string.Empty);
            Assert.False(loaded.SiteSettings.IsComplete);
        }

        /// <summary>
        /// There is one case per provider ID; None expects no provider at all.
        /// </summary>
        [Theory]
        [InlineData(DispenseProviderIDs.Corum, typeof(CorumDispenseProvider))]
        [InlineData(DispenseProviderIDs.Fred, typeof(FredDispenseProvider))]
        [InlineData(DispenseProviderIDs.FredNext, typeof(FredNextDispenseProvider))]
        [InlineData(DispenseProviderIDs.Minfo, typeof(MinfoDispenseProvider))]
        [InlineData(DispenseProviderIDs.Posworks, typeof(PosworksDispenseProvider))]
        [InlineData(DispenseProviderIDs.ZDispense, typeof(ZDispenseProvider))]
        [InlineData(DispenseProviderIDs.None, null)]
        public void FactoryResolvesTheRegisteredProviderForTheConfiguredType(DispenseProviderIDs type, Type expected)
        {
            // The container is built the way the app builds it before the factory resolves through
            // the shared service locator.
            BackendFixture.BuildContainerAsAppDoes();
            var provider = LegacyDispenseFactory.BuildCurrentDispenseProvider(AutofacServiceLocator.Instance, type);

            // The null-conditional turns a missing provider into a null type, so the None case
            // compares null with null.
            Assert.Equal(expected, provider?.GetType());
            if (provider != null) Assert.Equal(type, provider.DispenseProviderID);
        }

        [Fact]
        public void UnreachableDispenseDatabaseIsNotConnected()
        {
            // A port that was just free on this machine, so nothing answers there.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the operating system choose a free port, and LocalEndpoint gives back
            // the number it chose before the listener is stopped.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var provider = new CorumDispenseProvider(new DispenseSettingsSerializer());
            // "host,port" is SQL Server's form for naming an explicit port in a server name.
            provider.Settings.ServerName = $"127.0.0.1,{port}";
            provider.Settings.DispenseDatabase = "Corum";
            provider.Settings.POSDatabase = "CorumPOS";
            // The flag is set to true first, so the final false can only come from the failed
            // check.
            PHLocalSettings.dispenseConnected = true;

            var result = DispenseQueries.checkDispenseConnection(provider);

            Assert.Null(result.IsConnected_Dispense);   // the loading screen shows null as a failed check
            Assert.Null(result.IsConnected_POS);
            Assert.False(PHLocalSettings.dispenseConnected);
        }
    }
}
