/*
 * Runs the hub's own wiring and services without WPF. Every service that ContainerConfig registers
 * must resolve, dispense settings must save to the in-test backend, a store switch must update the
 * dispense provider, and the multi-store rows and the learning tooltip must behave. The assembly
 * attribute turns off parallel test runs for the whole test assembly, because these tests share
 * the static container, settings and account context.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Autofac.Core;
using MELSAVEL.Common;
using MELSAVEL.Common.Enums.LRNRX;
using MELSAVEL.Common.Integration.Dispense;
using MELSAVEL.Common.IoC;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Services.Settings;
using MELSAVEL.Common.Models.Dispense;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Dispense.FredClassic;
using Newtonsoft.Json.Linq;
using MELSAVEL.Common.SharedUI.Models.LRNRX.LRNRX_Responses;
using MELSAVEL.IOC.Autofac;
using MELSAVEL.Suite.HelperClasses;
using MELSAVEL.Suite.Models.MultiStore;
using MELSAVEL.Suite.Services;
using MELSAVEL.Suite.ViewModels.LRNRX;
using MELSAVEL.Suite.ViewModels.MultiStore;
using MELSAVEL.Tests.Backend;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MELSAVEL.Tests.Hub
{
    /// <summary>The hub's own code, joined as App joins it, on paths that touch no WPF type.</summary>
    [Collection("Backend")]
    public class HubTests
    {
        /// <summary>
        /// The shared fixture of the Backend collection supplies logged-in users and the in-test
        /// server.
        /// </summary>
        private readonly BackendFixture backend;
        public HubTests(BackendFixture backend) { this.backend = backend; }

        [Fact]
        public void Container_resolves_every_service_that_ContainerConfig_registers()
        {
            BackendFixture.BuildContainerAsAppDoes();
            PHSettings.current = new PHSettingsData();
            // Corum is set as the dispense type before any resolving, so IDispenseProvider has to
            // come back as the Corum provider.
            PHSettings.current.dispenseConnectionInfo.dispenseType = DispenseProviderIDs.Corum;

            var builder = new ContainerBuilder();
            ContainerConfig.RegisterDependencies(builder);
            // A separate builder lists the service types ContainerConfig registers. Each one is
            // then resolved through the app's locator, not through this builder's container. Only
            // TypedService entries are kept, so keyed or named registrations are not resolved.
            var services = builder.Build().ComponentRegistry.Registrations.SelectMany(r => r.Services).OfType<TypedService>().Select(s => s.ServiceType).Distinct().ToList();
            // Resolve is generic, so reflection closes it over each listed type.
            var resolve = typeof(IServiceLocator).GetMethod(nameof(IServiceLocator.Resolve));

            Assert.Contains(typeof(IDispenseSettingsService), services);
            foreach (var service in services)
                Assert.NotNull(resolve.MakeGenericMethod(service).Invoke(AutofacServiceLocator.Instance, null));
            Assert.IsType<MELSAVEL.Dispense.Corum.CorumDispenseProvider>(AutofacServiceLocator.Instance.Resolve<IDispenseProvider>());
        }

        [Fact]
        public void Dispense_settings_service_saves_to_the_backend_and_reports_a_refusal()
        {
            BackendFixture.BuildContainerAsAppDoes();
            // LoggedIn returns the key of a freshly logged-in user whose server record the
            // assertions read.
            var user = backend.LoggedIn();
            var service = AutofacServiceLocator.Instance.Resolve<IDispenseSettingsService>();

            var saved = service.UpdateChemistSiteSettings(DispenseProviderIDs.Fred, "{\"ServerName\":\"fred-db\"}");
            Assert.True(saved.IsSuccessful);
            Assert.Equal((int)DispenseProviderIDs.Fred, backend.Server.Chemist(user).DispenseType);
            Assert.Equal("{\"ServerName\":\"fred-db\"}", backend.Server.Chemist(user).DispenseSiteSettingsJson);

            AccountContext.CurrentAccessToken = null;   // the backend refuses a caller without a session
            var refused = service.UpdateChemistSiteSettings(DispenseProviderIDs.Corum, "{}");
            Assert.False(refused.IsSuccessful);
            Assert.False(string.IsNullOrEmpty(refused.Response));
            // After the refusal, the server still holds the Fred type saved earlier.
            Assert.Equal((int)DispenseProviderIDs.Fred, backend.Server.Chemist(user).DispenseType);
        }

        [Fact]
        public void Store_switch_gives_the_dispense_provider_the_new_stores_settings_and_login()
        {
            ChemistServices.LoadDispenseLogin = SuiteClasses.getDispenseConfigs;   // as App wires it
            // Logs in a new user, saves Fred settings for that store through the API, places a
            // database login on the server record, and returns the user key that later serves as
            // the account key.
            string SetUpStore(string server)
            {
                var user = backend.LoggedIn();
                ApiService.Update(MELSAVEL.Common.APICalls.Chemist.UpdateChemistDispenseSiteSettings, new UpdateDispenseSettingsRequest { DispenseType = (int)DispenseProviderIDs.Fred, DispenseSiteSettingsJson = "{\"ServerName\":\"" + server + "\",\"DispenseDatabase\":\"Fred\"}" });
                backend.Server.Chemist(user).DispenseLogin = new JObject { ["dbUser"] = server + "-user", ["dbPass"] = "pw" };
                return user;
            }
            void SwitchTo(string store, bool forceLoad)   // as MainViewModel switches
            {
                AccountContext.SwitchActiveByKey(store);
                // Refreshing the token for the new account has to succeed before chemist data is
                // reloaded.
                Assert.True(CylaNexAPI.RefreshToken());
                ChemistServices.RefreshChemistData(forceLoad);
            }
            var first = SetUpStore("first-db");
            var second = SetUpStore("second-db");
            // The first switch forces a load, and the second does not.
            SwitchTo(first, true);
            // The assertions after the second switch read this same object, so the new store's
            // settings have to reach the provider instance that already exists.
            var provider = Assert.IsType<FredDispenseProvider>(AutofacServiceLocator.Instance.Resolve<IDispenseProvider>());
            Assert.Equal("first-db", provider.Settings.ServerName);

            SwitchTo(second, false);
            Assert.Equal("second-db", provider.Settings.ServerName);
            // The login comes from the server's DispenseLogin for the second store.
            Assert.Equal("second-db-user", PHSettings.current.dispenseConnectionInfo.CurrentLoginDetails.dbUser);
        }

        [Fact]
        public void Multi_store_rows_never_bind_null_and_notify_only_on_change()
        {
            // A null model gives empty strings and false, so bindings never receive null.
            var empty = new ChemistDisplayViewModel(null);
            Assert.Equal("", empty.AccountKey);
            Assert.Equal("", empty.ChemistName);
            Assert.False(empty.IsDefault);

            var row = new ChemistDisplayViewModel(new ChemistDisplayModel { AccountKey = "k1", ChemistName = null, IsDefault = true, CanDelete = true });
            Assert.Equal("", row.ChemistName);
            Assert.True(row.IsDefault && row.CanDelete);

            var changed = new List<string>();
            row.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // Assigning AccountKey its current value raises nothing, so only ChemistName appears
            // in the list.
            row.AccountKey = "k1";
            row.ChemistName = "North";
            Assert.Equal(new[] { nameof(ChemistDisplayViewModel.ChemistName) }, changed);

            // The "unset" sentinel tells a null sender apart from an event that never fired.
            object sender = "unset";
            MultiStoreAccountNotifier.AccountsChanged += (s, e) => sender = s;
            MultiStoreAccountNotifier.NotifyAccountsChanged();
            Assert.Null(sender);
        }

        /// <summary>
        /// An undefined type value displays as "Quiz", and 99.9 progress counts as not complete.
        /// </summary>
        [Theory]
        [InlineData(ModuleItemType.Lesson, 100.0, "Lesson", "✓", "Green")]
        [InlineData((ModuleItemType)99, 99.9, "Quiz", "✗", "Red")]
        public void Learning_tooltip_shows_type_progress_and_completion(ModuleItemType type, double progress, string typeDisplay, string icon, string color)
        {
            var item = new ModuleItemTooltipData(new LRNRXModuleItemResponse { Title = "Intro" }, new LRNRXModuleItemProgressResponse { LRNRXID = 7, Progress = progress, Type = type });
            Assert.Equal("Intro", item.Title);
            Assert.Equal(typeDisplay, item.TypeDisplay);
            Assert.Equal(progress + "%", item.ProgressDisplay);
            Assert.Equal(icon, item.StatusIcon);
            Assert.Equal(color, item.StatusColor);

            // Without an item response, the title falls back to "Item" followed by the progress
            // record's LRNRXID.
            Assert.Equal("Item 7", new ModuleItemTooltipData(null, new LRNRXModuleItemProgressResponse { LRNRXID = 7 }).Title);
        }
    }
}
