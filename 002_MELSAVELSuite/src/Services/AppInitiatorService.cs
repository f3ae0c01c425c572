/*
 * Builds the launcher tile list for every module that the settings enable, and prepares each
 * module's dashboard control. InitialiseApps checks the modules in a fixed order and calls one
 * Initialize method for each enabled module. A typical Initialize method disposes the view model
 * left on the previous window, starts the module's static event service, then builds and
 * initialises a view model on the calling thread. It then uses Dispatcher.Invoke to create a web
 * or native dashboard on the UI thread, which it stores in PHSubWindows and PHAppTiles and
 * connects to the warning events. Progress goes through UpdateLoadingStatus to the static
 * loadingVM, and each report pauses the calling thread.
 */
using Autofac;
using DocLink;
using HaloPay;
using HaloText;
using MediDrop;
using MELSAVEL.Common;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.Models;
using MELSAVEL.Common.SharedUI.ViewModels;
using MELSAVEL.Common.SharedUI.ViewModels.ChemLink;
using MELSAVEL.Common.SharedUI.Views.ChemLink;
using MELSAVEL.Common.SharedUI.Views.PHWeb;
using MELSAVEL.Suite.ViewModels.Common;
using Quda;
using Quda.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Webbit;
using Webbit.ViewModels.Dashboard;
using ZephyrClaims;

namespace MELSAVEL.Suite.Services
{
    public class AppInitiatorService
    {
        /// <summary>
        /// Loading screen model for the current InitialiseApps run; null means progress is not
        /// reported. UpdateLoadingStatus dereferences it, so every caller first checks it for null
        /// or only subscribes when it is set.
        /// </summary>
        private static LoginLoadingViewModel loadingVM;

        /// <summary>
        /// The order of the checks below sets the order of the tiles, the letters in UpdateCode and
        /// the default startup app. For example, with Quda off and MediDrop and ChemLink on, the
        /// list is MediDrop then ChemLink, and MediDrop becomes the startup candidate.
        /// </summary>
        public static List<ApplicationTileViewModel> InitialiseApps(LoginLoadingViewModel _loadingVM = null)
        {
            // Must be assigned before any Initialize method runs, because they all read the static
            // field to decide whether to report progress.
            loadingVM = _loadingVM;
            // Called once, before any dashboard is created below.
            WebView2Helper.PrewarmRuntime();

            // Collects one letter per enabled module, in check order. For example, with MediDrop
            // and DocLink enabled it holds MediDrop's letter followed by DocLink's.
            string runningApps = string.Empty;
            List<ApplicationTileViewModel> apps = new List<ApplicationTileViewModel>();
            // Stays null until the first enabled module. The ??= in each branch keeps that first
            // module, so later modules never overwrite it.
            AppNames? selectedStartup = null;

            if (PHSettings.QudaDisplayIcon)
            {
                selectedStartup ??= AppNames.Quda;

                var tile = InitializeQuda();
                apps.Add(tile);
                runningApps += AppNameConverter.GetAppLetter(AppNames.Quda);
            }
            if (PHSettings.MediDropDisplayIcon)
            {
                selectedStartup ??= AppNames.MediDrop;

                var tile = InitializeMediDrop();
                apps.Add(tile);
                runningApps += AppNameConverter.GetAppLetter(AppNames.MediDrop);
            }
            if (PHSettings.ChemLinkDisplayIcon)
            {
                selectedStartup ??= AppNames.ChemLink;

                var tile = InitializeChemLink();
                apps.Add(tile);
                runningApps += AppNameConverter.GetAppLetter(AppNames.ChemLink);
            }
            // HaloPay is gated on the chemist profile's payment provider rather than on a display
            // icon flag. Any provider other than None enables it.
            if(PHSettings.current.chemistProfile.HaloPayProvider != PaymentProvider.None)
            {
                selectedStartup ??= AppNames.HaloPay;

                var tile = InitializeHaloPay();
                apps.Add(tile);
                runningApps += AppNameConverter.GetAppLetter(AppNames.HaloPay);
            }
            if (PHSettings.HaloTextDisplayIcon)
            {
                selectedStartup ??= AppNames.HaloText;

                var tile = InitializeHaloText();
                apps.Add(tile);
                runningApps += AppNameConverter.GetAppLetter(AppNames.HaloText);
            }
            if (PHSettings.HaloHireDisplayIcon)
            {
                selectedStartup ??= AppNames.HaloHire;

                var tile = InitializeHaloHire();
                apps.Add(tile);
                runningApps += AppNameConverter.GetAppLetter(AppNames.HaloHire);
            }
            if (PHSettings.HaloExpireDisplayIcon)
            {
                selectedStartup ??= AppNames.HaloExpire;

                var tile = InitializeHaloExpire();
                apps.Add(tile);
                runningApps += AppNameConverter.GetAppLetter(AppNames.HaloExpire);
            }
            if (PHSettings.MedSyncDisplayIcon)
            {
                selectedStartup ??= AppNames.MedSync;

                var tile = InitializeMedSync();
                apps.Add(tile);
                runningApps += AppNameConverter.GetAppLetter(AppNames.MedSync);
            }
            if (PHSettings.DocLinkDisplayIcon)
            {
                selectedStartup ??= AppNames.DocLink;

                var tile = InitializeDocLink();
                apps.Add(tile);
                runningApps += AppNameConverter.GetAppLetter(AppNames.DocLink);
            }
            if (PHSettings.WebbitDisplayIcon)
            {
                selectedStartup ??= AppNames.Webbit;

                var tile = InitializeWebbit();
                apps.Add(tile);
                runningApps += AppNameConverter.GetAppLetter(AppNames.Webbit);
            }
            if (PHSettings.WebbitLiteDisplayIcon)
            {
                selectedStartup ??= AppNames.WebbitLite;

                var tile = InitializeWebbitLite();
                apps.Add(tile);
                runningApps += AppNameConverter.GetAppLetter(AppNames.WebbitLite);
            }
            if (PHSettings.ZephyrDisplayIcon)
            {
                selectedStartup ??= AppNames.ZephyrClaims;

                var tile = InitializeZephyr();
                apps.Add(tile);
                runningApps += AppNameConverter.GetAppLetter(AppNames.ZephyrClaims);
            }
            // Written even when no module is enabled, in which case the string is empty.
            PHLocalSettings.RegistryLevel.UpdateCode = runningApps;

            // Runs after all tiles and windows exist, so the notifications are registered against
            // the freshly stored PHSubWindows and PHAppTiles entries.
            RegisterListeners();

            // Take first tile and set as startup app if needed
            if(PHLocalSettings.RegistryLevel.StartupApp == AppNames.Hub && selectedStartup.HasValue)
            {
                // Only the Hub setting is replaced, so a startup app the user already chose is
                // kept. If no module is enabled, selectedStartup has no value and the setting
                // stays Hub.
                PHLocalSettings.RegistryLevel.StartupApp = selectedStartup.Value;
            }

            // The list can be empty when every flag is off.
            return apps;
        }

        /// <summary>
        /// Kept as a separate step so InitialiseApps calls it once after every module is set up.
        /// </summary>
        private static void RegisterListeners()
        {
            ModuleEvents.RegisterNotifications();
        }

        /// <summary>
        /// Picks the dashboard control for a module. With useWebUI, an existing PHWebDashboard is
        /// refreshed and reused, and any other current control leads to a new PHWebDashboard.
        /// Without it, an existing web dashboard is closed and createNative supplies the control.
        /// Callers that always pass true may pass null for createNative, because it is then never
        /// invoked.
        /// </summary>
        private static UserControl? WebOrNative(
           UserControl? current,
           AppNames app,
           bool useWebUI,
           Func<UserControl> createNative)
        {
            // Null when current is null or is a native control, so the ?. below only closes web
            // dashboards.
            var dashboard = current as PHWebDashboard;
            if (useWebUI)
            {
                if (dashboard != null)
                {
                    dashboard.Refresh();
                    return dashboard;
                }

                return new PHWebDashboard(app);
            }

            // A native current control is neither closed nor reused; createNative always returns a
            // new instance.
            dashboard?.Close();
            return createNative();
        }

        /// <summary>
        /// Shares the application's first merged resource dictionary with the dashboard. Indexing
        /// [0] requires the application to have at least one merged dictionary.
        /// </summary>
        private static void AddThemeDictionaryOnce(UserControl dashboard)
        {
            var themeDictionary = System.Windows.Application.Current.Resources.MergedDictionaries[0];

            // The Contains check matters because WebOrNative can return the same reused control on
            // a later run, and adding the dictionary twice would duplicate it.
            if (!dashboard.Resources.MergedDictionaries.Contains(themeDictionary))
                dashboard.Resources.MergedDictionaries.Add(themeDictionary);
        }


        /// <summary>
        /// Quda always builds and initialises its view model, even when the web UI is chosen. The
        /// view model then becomes the DataContext of whichever control WebOrNative returns.
        /// </summary>
        private static ApplicationTileViewModel InitializeQuda()
        {
            // disposing any closed windows data contexts
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // The old window's DataContext is read on the UI thread, since the control belongs
                // to that thread. Disposing it here stops the previous run's view model from
                // living on after the new one replaces it.
                if (PHSubWindows.QudaWindow != null)
                {
                    var dc = PHSubWindows.QudaWindow.DataContext as Quda.ViewModels.DashboardViewModel;
                    dc?.Dispose();
                }
            });
            // Created and initialised on the calling thread, outside the dispatcher. Its progress
            // steps therefore reach UpdateLoadingStatus, whose pauses then do not hold up the UI
            // thread.
            var qudaVM = new Quda.ViewModels.DashboardViewModel();
            if (loadingVM != null)
            {
                // Subscribed before Initialise so that every step raised during initialisation is
                // reported.
                qudaVM.LoadingStepChanged += HandleLoadingStepChanged;
            }
            qudaVM.Initialise();

            // Placeholders that the dispatcher lambda assigns. Dispatcher.Invoke is synchronous,
            // so both are set before the return below.
            UserControl qudaDashboard = null!;
            ApplicationTileViewModel? qudaTile = null!;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // isLowRes only matters on the native path, where it selects the low resolution
                // dashboard variant.
                qudaDashboard = WebOrNative(
                   PHSubWindows.QudaWindow,
                   AppNames.Quda,
                   PHSettings.UseWebUI(AppNames.Quda),
                   () => PHLocalSettings.RegistryLevel.isLowRes ? new QudaDashboard_LowRes() : new QudaDashboard()
                );
                AddThemeDictionaryOnce(qudaDashboard);
                PHSubWindows.QudaWindow = qudaDashboard;
                PHSubWindows.QudaWindow.DataContext = qudaVM;
                // The tile's window factory returns the shared window, and restores this dashboard
                // into PHSubWindows if that slot has been cleared to null.
                qudaTile = new ApplicationTileViewModel(AppNames.Quda, "Quda", "Special Orders", "/images/Icons/Quda.png", () => PHSubWindows.QudaWindow ??= qudaDashboard);
                // Stored globally so other code can reach the tile. Quda wires no warning event,
                // so no earlier tile needs to be unsubscribed.
                PHAppTiles.Quda = qudaTile;
            });

            return qudaTile;
        }

        /// <summary>
        /// DocLink starts its event service first. On the web path it creates no view model, so the
        /// window's DataContext becomes null and the progress step is reported here directly.
        /// </summary>
        private static ApplicationTileViewModel InitializeDocLink()
        {
            // disposing any closed windows data contexts
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Disposes the view model from a previous run on the UI thread, before the event
                // service is started again.
                if (PHSubWindows.DoclinkWindow != null)
                {
                    var dc = PHSubWindows.DoclinkWindow.DataContext as DocLink.DashboardViewModel;
                    dc?.Dispose();
                }
            });
            // Must run before the settings step is reported on the web path, because the comment
            // there relies on this service having already initialised the settings.
            DocLink.Services.DocLinkEventService.Start();


            var useWebUI = PHSettings.UseWebUI(AppNames.DocLink);
            DocLink.DashboardViewModel docLinkVM = null;
            if (useWebUI)
            {
                if (loadingVM != null)
                {
                    UpdateLoadingStatus(LoadingProcess.DocLinkSettings); // already initialised in static event service
                }
            }
            else
            {

                // The native path has its own view model, which raises its progress steps through
                // LoadingStepChanged.
                docLinkVM = new DocLink.DashboardViewModel();
                if (loadingVM != null)
                {
                    docLinkVM.LoadingStepChanged += HandleLoadingStepChanged;
                }
                // DocLink calls InitialiseApp here, while the other modules call Initialise.
                docLinkVM.InitialiseApp();
            }

            System.Windows.Controls.UserControl docLinkDashboard = null!;
            ApplicationTileViewModel docLinkTile = null!;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                docLinkDashboard = WebOrNative(
                    PHSubWindows.DoclinkWindow,
                    AppNames.DocLink,
                    useWebUI,
                    () => PHLocalSettings.RegistryLevel.isLowRes ? new DocLink.View.Dashboard_LowRes() : new DocLink.Dashboard()
                );

                // Unlike Quda and HaloText, this control gets no theme dictionary.
                PHSubWindows.DoclinkWindow = docLinkDashboard;
                // Null when the web UI is used, since docLinkVM is only created on the native
                // path.
                PHSubWindows.DoclinkWindow.DataContext = docLinkVM;
                // The tile starts from the current support warning and carries the extra text
                // "Script Requests" alongside its description.
                docLinkTile = new ApplicationTileViewModel(AppNames.DocLink, "Doclink", "Consults &", "/images/Icons/DocLink_Icon.png", () => PHSubWindows.DoclinkWindow ??= docLinkDashboard, DocLinkSettings.docLinkWarnings.SupportWarning, "Script Requests");
                // Removes the previous tile's handler before the tile is replaced. Otherwise a
                // repeated InitialiseApps would leave the old tile subscribed, so it would still
                // receive updates and stay referenced by the shared settings.
                if (PHAppTiles.DocLink != null) DocLinkSettings.docLinkWarnings.SupportWarningUpdated -= PHAppTiles.DocLink.OnEventReceived_UpdateWarning;
                PHAppTiles.DocLink = docLinkTile;
                // act as singleton and reference one instance of settings across all windows
                DocLinkSettings.docLinkWarnings.SupportWarningUpdated += PHAppTiles.DocLink.OnEventReceived_UpdateWarning;
            });

            return docLinkTile;
        }

        /// <summary>
        /// Follows the same steps as DocLink: dispose the old view model, start the event service,
        /// then create a view model only for the native UI.
        /// </summary>
        private static ApplicationTileViewModel InitializeHaloText()
        {
            // disposing any closed windows data contexts
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Disposal runs on the UI thread because the old window's DataContext belongs to
                // that control.
                if (PHSubWindows.HaloTextWindow != null)
                {
                    var dc = PHSubWindows.HaloTextWindow.DataContext as HaloText.DashboardViewModel;
                    dc?.Dispose();
                }
            });
            // On the web path this service's initialisation stands in for the view model, which is
            // why only a single settings step is reported below.
            HaloText.Services.HaloTextEventService.Start();

            var useWebUI = PHSettings.UseWebUI(AppNames.HaloText);
            HaloText.DashboardViewModel haloTextVM = null;
            if (useWebUI)
            {
                if (loadingVM != null)
                {
                    // One fixed step is reported in place of the view model's own steps.
                    UpdateLoadingStatus(LoadingProcess.HaloTextSettings); // already initialised in static event service
                }
            }
            else
            {
                // Created only for the native dashboard; on the web path the window's DataContext
                // stays null.
                haloTextVM = new HaloText.DashboardViewModel();
                if (loadingVM != null)
                {
                    haloTextVM.LoadingStepChanged += HandleLoadingStepChanged;
                }

                // Runs after the progress subscription so each step is forwarded to the loading
                // screen.
                haloTextVM.Initialise();
            }

            // Set inside the synchronous dispatcher call below, before the return.
            System.Windows.Controls.UserControl haloTextDashboard = null!;
            ApplicationTileViewModel haloTextTile = null!;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Whatever the resolution, the native path always builds the same HaloText
                // dashboard.
                haloTextDashboard = WebOrNative(
                    PHSubWindows.HaloTextWindow,
                    AppNames.HaloText,
                    useWebUI,
                    () => new HaloText.Dashboard()
                    );

                // Reused web dashboards would otherwise gain a second copy of the theme dictionary
                // on each run.
                AddThemeDictionaryOnce(haloTextDashboard);
                PHSubWindows.HaloTextWindow = haloTextDashboard;
                // Null on the web path, because haloTextVM is only assigned in the native branch.
                PHSubWindows.HaloTextWindow.DataContext = haloTextVM;
                // The initial warning comes from HaloPay.HaloTextSettings.current.SMSWarning, the
                // same settings instance whose update event is wired below.
                haloTextTile = new ApplicationTileViewModel(AppNames.HaloText, "HaloText", "SMS System", "/images/Icons/HaloText_Icon.png", () => PHSubWindows.HaloTextWindow ??= haloTextDashboard, HaloPay.HaloTextSettings.current.SMSWarning);
                // Detaches the earlier tile so that only one tile listens to SMSWarningUpdated
                // after a re-run.
                if (PHAppTiles.HaloText != null) HaloPay.HaloTextSettings.current.SMSWarningUpdated -= PHAppTiles.HaloText.OnEventReceived_UpdateWarning;
                PHAppTiles.HaloText = haloTextTile;
                // act as singleton and reference one instance of settings across all windows
                HaloPay.HaloTextSettings.current.SMSWarningUpdated += PHAppTiles.HaloText.OnEventReceived_UpdateWarning;
            });

            return haloTextTile;
        }

        /// <summary>
        /// Follows the same steps as HaloText. The tile's warning comes from the reconcile status
        /// of HaloPaySettings.
        /// </summary>
        private static ApplicationTileViewModel InitializeHaloPay()
        {
            // disposing any closed windows data contexts
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // The old view model is disposed before the event service starts again and a new
                // view model replaces it.
                if (PHSubWindows.HaloPayWindow != null)
                {
                    var dc = PHSubWindows.HaloPayWindow.DataContext as HaloPay.DashboardViewModel;
                    dc?.Dispose();
                }
            });
            // Started on every run. On the web path it is the only initialisation HaloPay receives
            // here.
            HaloPay.Services.HaloPayEventService.Start();

            var useWebUI = PHSettings.UseWebUI(AppNames.HaloPay);
            HaloPay.DashboardViewModel haloPayVM = null;
            if (useWebUI)
            {
                if (loadingVM != null)
                {
                    // On the web path this single settings step is the only progress HaloPay
                    // reports.
                    UpdateLoadingStatus(LoadingProcess.HaloPaySettings); // already initialised in static event service
                }
            }
            else
            {
                // Exists only on the native path; otherwise the DataContext assigned below is
                // null.
                haloPayVM = new HaloPay.DashboardViewModel();
                if (loadingVM != null)
                {
                    haloPayVM.LoadingStepChanged += HandleLoadingStepChanged;
                }
                // Runs on the calling thread after the progress subscription, like the other
                // modules' view models.
                haloPayVM.Initialise();
            }

            // Assigned inside the synchronous dispatcher call.
            System.Windows.Controls.UserControl dashboard = null!;
            ApplicationTileViewModel haloPayTile = null!;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // On the native path the control is always a new HaloPay dashboard, with no low
                // resolution variant.
                dashboard = WebOrNative(
                    PHSubWindows.HaloPayWindow,
                    AppNames.HaloPay,
                    useWebUI,
                    () => new HaloPay.Dashboard()
                    );

                PHSubWindows.HaloPayWindow = dashboard;
                PHSubWindows.HaloPayWindow.DataContext = haloPayVM;
                // The tile's warning starts from ToReconcile. It is kept current by the
                // ToReconcileUpdated subscription below.
                haloPayTile = new ApplicationTileViewModel(AppNames.HaloPay, "HaloPay", "SMS Charging", "/images/Icons/HaloPay_Icon.png", () => PHSubWindows.HaloPayWindow ??= dashboard, HaloPay.HaloPaySettings.status.ToReconcile);
                // The old tile is unsubscribed first so that re-running initialisation does not
                // stack handlers.
                if (PHAppTiles.HaloPay != null) HaloPay.HaloPaySettings.status.ToReconcileUpdated -= PHAppTiles.HaloPay.OnEventReceived_UpdateWarning;
                PHAppTiles.HaloPay = haloPayTile;
                // act as singleton and reference one instance of settings across all windows
                HaloPay.HaloPaySettings.status.ToReconcileUpdated += PHAppTiles.HaloPay.OnEventReceived_UpdateWarning;
            });

            return haloPayTile;
        }

        /// <summary>
        /// Webbit disposes no earlier view model and starts no event service. It always creates and
        /// initialises its view model, even when the web UI is chosen.
        /// </summary>
        private static ApplicationTileViewModel InitializeWebbit()
        {
            // Initialised on the calling thread, with progress forwarded only when a loading
            // screen exists.
            var webbitVM = new Webbit.ViewModels.Dashboard.DashboardViewModel();
            if (loadingVM != null)
            {
                webbitVM.LoadingStepChanged += HandleLoadingStepChanged;
            }
            // Runs after the progress subscription, so every step from Initialise reaches the
            // loading screen.
            webbitVM.Initialise();

            // Filled in by the synchronous dispatcher call below.
            System.Windows.Controls.UserControl dashboard = null!;
            ApplicationTileViewModel webbitTile = null!;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Builds a native Webbit dashboard unless the web UI setting is on.
                dashboard = WebOrNative(
                   PHSubWindows.WebbitWindow,
                   AppNames.Webbit,
                   PHSettings.UseWebUI(AppNames.Webbit),
                   () => new Webbit.Dashboard()
                );

                // Any earlier Webbit control is replaced without being closed, unless WebOrNative
                // closed it as a web dashboard.
                PHSubWindows.WebbitWindow = dashboard;
                PHSubWindows.WebbitWindow.DataContext = webbitVM;
                // The tile's factory restores this dashboard if the shared window slot has been
                // set to null.
                webbitTile = new ApplicationTileViewModel(AppNames.Webbit, "Webbit", "DAA Tracking", "/images/Icons/Webbit.png", () => PHSubWindows.WebbitWindow ??= dashboard);
                PHAppTiles.Webbit = webbitTile;
            });

            return webbitTile;
        }

        /// <summary>
        /// Webbit Lite always uses its native dashboard and does not go through WebOrNative. A new
        /// control is created on every run.
        /// </summary>
        private static ApplicationTileViewModel InitializeWebbitLite()
        {
            var webbitLiteVM = new WebbitLiteDashboardViewModel();
            WebbitLiteDashboard dashboard = null!;
            ApplicationTileViewModel webbitLiteTile = null!;
            // As in the other modules, the view model is initialised on the calling thread, so the
            // pauses after its progress updates do not block the UI.
            if (loadingVM != null)
            {
                webbitLiteVM.LoadingStepChanged += HandleLoadingStepChanged;
            }
            // Runs on the calling thread before the dispatcher call, so the old window's
            // DataContext is still in place at this point.
            webbitLiteVM.Initialise();
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // disposing any closed windows data contexts
                if (PHSubWindows.WebbitLiteWindow != null)
                {
                    // The old view model is disposed inside the same UI call that replaces it,
                    // just before the new dashboard takes its slot.
                    var dc = PHSubWindows.WebbitLiteWindow.DataContext as WebbitLiteDashboardViewModel;
                    dc?.Dispose();
                }

                // A new control is built on every run, so the earlier one is simply dropped from
                // PHSubWindows.
                dashboard = new WebbitLiteDashboard();
                PHSubWindows.WebbitLiteWindow = dashboard;
                // The new view model, already initialised above, is attached after the old one is
                // disposed.
                PHSubWindows.WebbitLiteWindow.DataContext = webbitLiteVM;
                webbitLiteTile = new ApplicationTileViewModel(AppNames.WebbitLite, "Webbit Lite", "Scan Websterpak", "/images/Icons/Webbit_Icon_Lite.png", () => PHSubWindows.WebbitLiteWindow ??= dashboard);
                // Stored globally so other code can reach the tile. Webbit Lite wires no warning
                // event.
                PHAppTiles.WebbitLite = webbitLiteTile;
            });

            return webbitLiteTile;
        }

        /// <summary>
        /// Follows the same steps as HaloPay, but the tile has no warning and no event is wired.
        /// </summary>
        private static ApplicationTileViewModel InitializeZephyr()
        {
            // disposing any closed windows data contexts
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // The ?. makes this safe when there is no earlier Zephyr window.
                var dc = PHSubWindows.ZephyrWindow?.DataContext as ZephyrClaims.DashboardViewModel;
                dc?.Dispose();
            });
            // Started again on every run. On the web path it is the only initialisation Zephyr
            // receives here.
            ZephyrClaims.Services.ZephyrEventService.Start();

            var useWebUI = PHSettings.UseWebUI(AppNames.ZephyrClaims);
            ZephyrClaims.DashboardViewModel zephyrVM = null;
            if (useWebUI)
            {
                if (loadingVM != null)
                {
                    // The web path reports one settings step, because no view model exists to
                    // raise its own steps.
                    UpdateLoadingStatus(LoadingProcess.ZephyrSettings); // already initialised in static event service
                }
            }
            else
            {
                // Created only for the native dashboard, so on the web path the DataContext
                // assigned below is null.
                zephyrVM = new ZephyrClaims.DashboardViewModel();
                if (loadingVM != null)
                {
                    zephyrVM.LoadingStepChanged += HandleLoadingStepChanged;
                }
                // Initialised on the calling thread after the progress subscription, like the
                // other modules.
                zephyrVM.Initialise();
            }

            // Assigned inside the synchronous dispatcher call below.
            System.Windows.Controls.UserControl dashboard = null!;
            ApplicationTileViewModel zephyrTile = null!;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // On the native path WebOrNative calls the factory, which creates a Zephyr
                // dashboard.
                dashboard = WebOrNative(
                    PHSubWindows.ZephyrWindow,
                    AppNames.ZephyrClaims,
                    useWebUI,
                    () => new ZephyrClaims.Dashboard()
                );

                PHSubWindows.ZephyrWindow = dashboard;
                PHSubWindows.ZephyrWindow.DataContext = zephyrVM;
                // The tile carries no warning, and the earlier tile is replaced without any
                // unsubscribe.
                zephyrTile = new ApplicationTileViewModel(AppNames.ZephyrClaims, "ZephyrClaims", "WC & MVIT", "/images/Icons/ZCLogo.png", () => PHSubWindows.ZephyrWindow ??= dashboard);
                PHAppTiles.Zephyr = zephyrTile;
            });

            return zephyrTile;
        }

        /// <summary>
        /// MediDrop is web only. It has no view model, so its progress is one fixed step after the
        /// event service starts.
        /// </summary>
        private static ApplicationTileViewModel InitializeMediDrop()
        {
            // Starts the event service, which initialises the settings, before the loading screen
            // reports that step.
            MediDrop.Services.MediDropEventService.Start();
            if (loadingVM != null)
            {
                // Reported unconditionally once the service has started, because MediDrop has no
                // other initialisation.
                UpdateLoadingStatus(LoadingProcess.MediDropSettings); // already initialised in static event service
            }

            // Filled in by the synchronous dispatcher call below.
            System.Windows.Controls.UserControl dashboard = null!;
            ApplicationTileViewModel mediDropTile = null!;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // useWebUI is hard-coded to true, so the null native factory is never called.
                dashboard = WebOrNative(PHSubWindows.MediDropWindow, AppNames.MediDrop, true, null);
                PHSubWindows.MediDropWindow = dashboard;
                // The window gets no DataContext. The tile starts from the driver chat warning.
                mediDropTile = new ApplicationTileViewModel(AppNames.MediDrop, "Medidrop", "Deliveries", "/images/Icons/MediDrop_Icon.png", () => PHSubWindows.MediDropWindow ??= dashboard, MediDrop.MediDropSettings.Current.DriverChatWarning);
                // The previous tile is detached from DriverChatWarningUpdated before it is
                // replaced, so only the new tile keeps listening.
                if (PHAppTiles.MediDrop != null) MediDrop.MediDropSettings.Current.DriverChatWarningUpdated -= PHAppTiles.MediDrop.OnEventReceived_UpdateWarning;
                PHAppTiles.MediDrop = mediDropTile;
                MediDrop.MediDropSettings.Current.DriverChatWarningUpdated += PHAppTiles.MediDrop.OnEventReceived_UpdateWarning;
            });

            return mediDropTile;
        }

        /// <summary>
        /// HaloExpire, HaloHire and MedSync are web only. They have no view model, event service,
        /// loading step or warning.
        /// </summary>
        private static ApplicationTileViewModel InitializeHaloExpire()
        {
            System.Windows.Controls.UserControl haloexpireDashboard = null!;
            ApplicationTileViewModel haloexpireTile = null!;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Always the web path, so passing null for the native factory never leads to a
                // call.
                haloexpireDashboard = WebOrNative(PHSubWindows.HaloExpireWindow, AppNames.HaloExpire, true, null);
                PHSubWindows.HaloExpireWindow = haloexpireDashboard;
                // The factory restores this dashboard if the shared window slot has since been
                // cleared.
                haloexpireTile = new ApplicationTileViewModel(AppNames.HaloExpire, "HaloExpire", "Expiry Tracking", "/images/Icons/HaloExpire_Icon.png", () => PHSubWindows.HaloExpireWindow ??= haloexpireDashboard);
                PHAppTiles.HaloExpire = haloexpireTile;
            });

            return haloexpireTile;
        }

        /// <summary>
        /// Same web-only setup as HaloExpire, with no view model or progress reporting.
        /// </summary>
        private static ApplicationTileViewModel InitializeHaloHire()
        {
            System.Windows.Controls.UserControl halohireDashboard = null!;
            ApplicationTileViewModel halohireTile = null!;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // The hard-coded true means an existing web dashboard is refreshed and reused
                // instead of rebuilt.
                halohireDashboard = WebOrNative(PHSubWindows.HaloHireWindow, AppNames.HaloHire, true, null);
                PHSubWindows.HaloHireWindow = halohireDashboard;
                // The factory restores this dashboard if the shared window slot has since been
                // cleared.
                halohireTile = new ApplicationTileViewModel(AppNames.HaloHire, "HaloHire", "Equipment Hire", "/images/Icons/HaloHire_Icon.png", () => PHSubWindows.HaloHireWindow ??= halohireDashboard);
                PHAppTiles.HaloHire = halohireTile;
            });

            return halohireTile;
        }
        /// <summary>
        /// Same web-only setup as HaloExpire and HaloHire.
        /// </summary>
        private static ApplicationTileViewModel InitializeMedSync()
        {
            System.Windows.Controls.UserControl medsyncDashboard = null!;
            ApplicationTileViewModel medsyncTile = null!;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // useWebUI is hard-coded to true, so the null native factory is never called.
                medsyncDashboard = WebOrNative(PHSubWindows.MedSyncWindow, AppNames.MedSync, true, null);
                PHSubWindows.MedSyncWindow = medsyncDashboard;
                // The factory restores this dashboard if the shared window slot has since been
                // cleared.
                medsyncTile = new ApplicationTileViewModel(AppNames.MedSync, "MedSync", "Proactive Dispensing", "/images/Icons/MedSync_Icon.png", () => PHSubWindows.MedSyncWindow ??= medsyncDashboard);
                PHAppTiles.MedSync = medsyncTile;
            });

            return medsyncTile;
        }

        /// <summary>
        /// ChemLink's view model is always created and initialised. It is not connected to the
        /// loading screen and reports no progress.
        /// </summary>
        private static ApplicationTileViewModel InitializeChemLink()
        {
            // No earlier view model is disposed, so on a re-run the old one is simply replaced as
            // the DataContext.
            ChemLinkChatViewModel chemLinkVM = new ChemLinkChatViewModel();
            chemLinkVM.Initialise();

            // Assigned inside the synchronous dispatcher call below.
            System.Windows.Controls.UserControl chemLinkDashboard = null!;
            ApplicationTileViewModel chemLinkTile = null!;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Builds a native ChemLink dashboard unless the web UI setting is on.
                chemLinkDashboard = WebOrNative(
                    PHSubWindows.ChemLinkWindow,
                    AppNames.ChemLink,
                    PHSettings.UseWebUI(AppNames.ChemLink),
                    () => new ChemLinkDashboard()
                    );

                PHSubWindows.ChemLinkWindow = chemLinkDashboard;
                // The view model is set as the DataContext even when a web dashboard is returned.
                PHSubWindows.ChemLinkWindow.DataContext = chemLinkVM;
                chemLinkTile = new ApplicationTileViewModel(AppNames.ChemLink, "ChemLink", "Store Chat", "/images/Icons/ChemLink_Icon.png", () => PHSubWindows.ChemLinkWindow ??= chemLinkDashboard);
                PHAppTiles.ChemLink = chemLinkTile;
            });
            return chemLinkTile;
        }

        /// <summary>
        /// Only subscribed when loadingVM is set, so the dereference inside UpdateLoadingStatus
        /// always has a model.
        /// </summary>
        private static void HandleLoadingStepChanged(object? sender, LoadingProcess e)
        {
            UpdateLoadingStatus(e);
        }

        /// <summary>
        /// Logs the step and pushes it to the loading screen on the UI thread, then pauses the
        /// calling thread. loadingSuccess defaults to true, and every call in this class relies on
        /// that default.
        /// </summary>
        private static void UpdateLoadingStatus(LoadingProcess loadingStep, bool? loadingSuccess = true)
        {
            AppLogger.Info($"Updating status: {loadingStep}, Success: {loadingSuccess}");

            // Invoke waits until the loading screen has applied the update before the pause
            // starts.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                loadingVM.UpdateProperty(loadingStep, loadingSuccess);
            });
            // Pauses 1200 ms for Completed and 300 ms for any other step. For example, four steps
            // followed by Completed add 4 × 300 + 1200 = 2400 ms to startup.
            Thread.Sleep(loadingStep == LoadingProcess.Completed ? 1200 : 300);
        }
    }
}
