/*
 * Holds two WPF helpers. WindowDragBehavior is an attached property that, once turned on for a
 * Window, lets the left mouse button drag the window. AppTileCreator reads the display settings
 * and builds one tile for each enabled application. Each tile opens its dashboard through a
 * delegate that reuses the window already stored in PHSubWindows, or stores a new one. Each tile
 * is also published on PHAppTiles, and some tiles are subscribed to warning events. Every enabled
 * app adds its letter to an update code, which is written to the registry-level settings once all
 * tiles are built.
 */
using MELSAVEL.Suite.Logging;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace MELSAVEL.Suite.HelperClasses
{
    /// <summary>
    /// To use it, set IsEnabled to true on a Window, usually in XAML. After that, any MouseDown
    /// that reaches the window with the left button held starts a drag.
    /// </summary>
    public static class WindowDragBehavior
    {
        /// <summary>
        /// The default value is false. The change callback runs only when the effective value
        /// changes, so setting true twice subscribes the handler once, not twice.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.RegisterAttached(
                "IsEnabled",
                typeof(bool),
                typeof(WindowDragBehavior),
                new PropertyMetadata(false, OnIsEnabledChanged));

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsEnabledProperty, value);
        }

        /// <summary>
        /// The property only has an effect on a Window. On any other element the value is stored
        /// and nothing else happens.
        /// </summary>
        private static void OnIsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Window window)
            {
                if ((bool)e.NewValue)
                {
                    window.MouseDown += Window_MouseDown;
                }
                else
                {
                    // Clearing the property removes the same static handler that was added, which
                    // detaches the drag.
                    window.MouseDown -= Window_MouseDown;
                }
            }
        }

        /// <summary>
        /// MouseDown fires for every button. DragMove throws unless the left button is down, so a
        /// right click with the left button up is ignored.
        /// </summary>
        private static void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                (sender as Window)?.DragMove();
            }
        }
    }



    /// <summary>
    /// Builds the tile list shown for the enabled applications.
    /// </summary>
    public class AppTileCreator
    {
        /// <summary>
        /// The order of the checks below sets the tile order: Quda, DocLink, HaloText, HaloPay,
        /// Webbit, ZephyrClaims, HaloExpire, HaloHire, MedSync, ChemLink. The first six build their
        /// dashboard control while the list is built. The last four build theirs inside the open
        /// delegate, so nothing is created until the tile is first opened.
        /// </summary>
        public static List<MELSAVEL.Common.SharedUI.ViewModels.ApplicationTileViewModel> GetList()
        {
            // This starts empty and gains one letter for each enabled app. If no app is enabled,
            // an empty string is written at the end.
            string UpdateCode = string.Empty;
            var Tiles = new List<MELSAVEL.Common.SharedUI.ViewModels.ApplicationTileViewModel>();

            if (MELSAVEL.Common.PHSettings.QudaDisplayIcon) 
            {
                UserControl qudaDashboard;

                // UseWebUI picks the web dashboard over the native one. Only Quda's native branch
                // also chooses between the normal and low-resolution layout, based on the registry
                // setting.
                if (!MELSAVEL.Common.PHSettings.UseWebUI(MELSAVEL.Common.Enums.AppNames.Quda))
                    if (!Common.Settings.PHLocalSettings.RegistryLevel.isLowRes)
                        qudaDashboard = new Quda.QudaDashboard();
                    else
                        qudaDashboard = new Quda.QudaDashboard_LowRes();
                else
                    qudaDashboard = new MELSAVEL.Common.SharedUI.Views.PHWeb.PHWebDashboard(MELSAVEL.Common.Enums.AppNames.Quda);

                // The open delegate returns PHSubWindows.QudaWindow if it is already set.
                // Otherwise it stores the dashboard built above and returns it. A dashboard built
                // by a later GetList call is not used while the window is still set. The final 0
                // is the tile's starting value for the count that OnEventReceived_UpdateWarning
                // updates.
                var quda = new MELSAVEL.Common.SharedUI.ViewModels.ApplicationTileViewModel(
                        MELSAVEL.Common.Enums.AppNames.Quda,
                        "Quda",
                        "Special Orders",
                        "/images/Icons/Quda.png",
                        () => PHSubWindows.QudaWindow ??= qudaDashboard,
                        0
                    );
                Tiles.Add(quda);
                // The tile must be published here before any code below reads it through
                // PHAppTiles. The warning subscriptions refer to the static property, not the
                // local variable.
                MELSAVEL.Common.SharedUI.Models.PHAppTiles.Quda = quda;
                
                UpdateCode += MELSAVEL.Common.Enums.AppNameConverter.GetAppLetter(MELSAVEL.Common.Enums.AppNames.Quda);
            }


            if (MELSAVEL.Common.PHSettings.DocLinkDisplayIcon) 
            {
                UserControl docLinkDashboard;

                if (!MELSAVEL.Common.PHSettings.UseWebUI(MELSAVEL.Common.Enums.AppNames.DocLink))
                    docLinkDashboard = new DocLink.Dashboard();
                else
                    docLinkDashboard = new MELSAVEL.Common.SharedUI.Views.PHWeb.PHWebDashboard(MELSAVEL.Common.Enums.AppNames.DocLink);

                var doclink = new MELSAVEL.Common.SharedUI.ViewModels.ApplicationTileViewModel(
                        MELSAVEL.Common.Enums.AppNames.DocLink,
                        "Doclink",
                        "Consults &",
                        "/images/Icons/DocLink_Icon.png",
                            () => PHSubWindows.DoclinkWindow ??= docLinkDashboard,
                        0,
                        "Script Requests"
                    );
                Tiles.Add(doclink);
                MELSAVEL.Common.SharedUI.Models.PHAppTiles.DocLink = doclink;
                
                UpdateCode += MELSAVEL.Common.Enums.AppNameConverter.GetAppLetter(MELSAVEL.Common.Enums.AppNames.DocLink);

                // Each call to GetList adds one more subscription, for the tile created in that
                // call. Subscribing before Refresh lets values raised during the refresh reach
                // this tile.
                DocLink.DocLinkSettings.docLinkWarnings.SupportWarningUpdated += MELSAVEL.Common.SharedUI.Models.PHAppTiles.DocLink.OnEventReceived_UpdateWarning;
                DocLink.Services.SettingsService.Refresh();
            }




            if (MELSAVEL.Common.PHSettings.HaloTextDisplayIcon) 
            {
                UserControl haloTextDashboard;

                if (!MELSAVEL.Common.PHSettings.UseWebUI(MELSAVEL.Common.Enums.AppNames.HaloText))
                    haloTextDashboard = new HaloText.Dashboard();
                else
                    haloTextDashboard = new MELSAVEL.Common.SharedUI.Views.PHWeb.PHWebDashboard(MELSAVEL.Common.Enums.AppNames.HaloText);

                // HaloText's starting warning value comes from
                // HaloTextSettings.current.SMSWarning, in the HaloPay namespace, instead of a
                // fixed 0.
                var haloText = new MELSAVEL.Common.SharedUI.ViewModels.ApplicationTileViewModel(
                        MELSAVEL.Common.Enums.AppNames.HaloText,
                        "HaloText",
                        "SMS System",
                        "/images/Icons/HaloText_Icon.png",
                            () => PHSubWindows.HaloTextWindow ??= haloTextDashboard,
                        HaloPay.HaloTextSettings.current.SMSWarning
                    );
                Tiles.Add(haloText);
                MELSAVEL.Common.SharedUI.Models.PHAppTiles.HaloText = haloText;
                UpdateCode += MELSAVEL.Common.Enums.AppNameConverter.GetAppLetter(MELSAVEL.Common.Enums.AppNames.HaloText);
                HaloPay.HaloTextSettings.current.SMSWarningUpdated += MELSAVEL.Common.SharedUI.Models.PHAppTiles.HaloText.OnEventReceived_UpdateWarning;
                HaloText.Services.SettingsService.Refresh();
            }
  



            // HaloPay has no display flag. Its tile appears whenever the chemist profile's
            // HaloPayProvider converts to any integer other than 0.
            if ((int)MELSAVEL.Common.PHSettings.current.chemistProfile.HaloPayProvider != 0)
            {
                UserControl haloPayDashboard;

                if (!MELSAVEL.Common.PHSettings.UseWebUI(MELSAVEL.Common.Enums.AppNames.HaloPay))
                    haloPayDashboard = new HaloPay.Dashboard();
                else
                    haloPayDashboard = new MELSAVEL.Common.SharedUI.Views.PHWeb.PHWebDashboard(MELSAVEL.Common.Enums.AppNames.HaloPay);

                // The starting value is the current ToReconcile status.
                var haloPay = new MELSAVEL.Common.SharedUI.ViewModels.ApplicationTileViewModel(
                        MELSAVEL.Common.Enums.AppNames.HaloPay,
                        "HaloPay",
                        "SMS Charging",
                        "/images/Icons/HaloPay_Icon.png",
                            () => PHSubWindows.HaloPayWindow ??= haloPayDashboard,
                        HaloPay.HaloPaySettings.status.ToReconcile
                    );
                Tiles.Add(haloPay);
                MELSAVEL.Common.SharedUI.Models.PHAppTiles.HaloPay = haloPay;
                // The handler is attached before the two refresh calls so their updates can reach
                // the tile. If a refresh throws, the exception leaves GetList before the HaloPay
                // letter is added and before UpdateCode is saved.
                HaloPay.HaloPaySettings.status.ToReconcileUpdated += MELSAVEL.Common.SharedUI.Models.PHAppTiles.HaloPay.OnEventReceived_UpdateWarning;
                HaloPay.Services.SettingsService.RefreshStatus();
                HaloPay.Services.SettingsService.RefreshSettings();
                UpdateCode += MELSAVEL.Common.Enums.AppNameConverter.GetAppLetter(MELSAVEL.Common.Enums.AppNames.HaloPay);
            }
            



            if (MELSAVEL.Common.PHSettings.WebbitDisplayIcon) 
            {
                UserControl webbitDashboard;

                if (!MELSAVEL.Common.PHSettings.UseWebUI(MELSAVEL.Common.Enums.AppNames.Webbit))
                    webbitDashboard = new Webbit.Dashboard();
                else
                    webbitDashboard = new MELSAVEL.Common.SharedUI.Views.PHWeb.PHWebDashboard(MELSAVEL.Common.Enums.AppNames.Webbit);

                var webbit = new MELSAVEL.Common.SharedUI.ViewModels.ApplicationTileViewModel(
                        MELSAVEL.Common.Enums.AppNames.Webbit,
                        "Webbit",
                        "DAA Tracking",
                        "/images/Icons/Webbit.png",
                            () => PHSubWindows.WebbitWindow ??= webbitDashboard,
                        0
                    );
                Tiles.Add(webbit);
                MELSAVEL.Common.SharedUI.Models.PHAppTiles.Webbit = webbit;
                
                UpdateCode += MELSAVEL.Common.Enums.AppNameConverter.GetAppLetter(MELSAVEL.Common.Enums.AppNames.Webbit);
            }



            if (MELSAVEL.Common.PHSettings.ZephyrDisplayIcon) 
            {
                UserControl zephyrDashboard;

                if (!MELSAVEL.Common.PHSettings.UseWebUI(MELSAVEL.Common.Enums.AppNames.ZephyrClaims))
                    zephyrDashboard = new ZephyrClaims.Dashboard();
                else
                    zephyrDashboard = new MELSAVEL.Common.SharedUI.Views.PHWeb.PHWebDashboard(MELSAVEL.Common.Enums.AppNames.ZephyrClaims);

                var zephyr = new MELSAVEL.Common.SharedUI.ViewModels.ApplicationTileViewModel(
                        MELSAVEL.Common.Enums.AppNames.ZephyrClaims,
                        "ZephyrClaims",
                        "WC & MVIT",
                        "/images/Icons/ZCLogo.png",
                            () => PHSubWindows.ZephyrWindow ??= zephyrDashboard,
                        0
                    );
                Tiles.Add(zephyr);
                MELSAVEL.Common.SharedUI.Models.PHAppTiles.Zephyr = zephyr;
                
                UpdateCode += MELSAVEL.Common.Enums.AppNameConverter.GetAppLetter(MELSAVEL.Common.Enums.AppNames.ZephyrClaims);
            }




            if (MELSAVEL.Common.PHSettings.HaloExpireDisplayIcon) 
            {
                // HaloExpire has only a web dashboard. It is created inside the delegate, so the
                // first open builds it and later opens reuse the stored window.
                var haloexpire = new MELSAVEL.Common.SharedUI.ViewModels.ApplicationTileViewModel(
                        MELSAVEL.Common.Enums.AppNames.HaloExpire,
                        "HaloExpire",
                        "Expiry Tracking",
                        "/images/Icons/HaloExpire_Icon.png",
                            () => PHSubWindows.HaloExpireWindow ??= new MELSAVEL.Common.SharedUI.Views.PHWeb.PHWebDashboard(MELSAVEL.Common.Enums.AppNames.HaloExpire),
                        0
                    );
                Tiles.Add(haloexpire);
                MELSAVEL.Common.SharedUI.Models.PHAppTiles.HaloExpire = haloexpire;
                UpdateCode += MELSAVEL.Common.Enums.AppNameConverter.GetAppLetter(MELSAVEL.Common.Enums.AppNames.HaloExpire);
            }




            if (MELSAVEL.Common.PHSettings.HaloHireDisplayIcon) 
            {
                var halohire = new MELSAVEL.Common.SharedUI.ViewModels.ApplicationTileViewModel(
                        MELSAVEL.Common.Enums.AppNames.HaloHire,
                        "HaloHire",
                        "Equipment Hire",
                        "/images/Icons/HaloHire_Icon.png",
                            () => PHSubWindows.HaloHireWindow ??= new MELSAVEL.Common.SharedUI.Views.PHWeb.PHWebDashboard(MELSAVEL.Common.Enums.AppNames.HaloHire),
                        0
                    );
                Tiles.Add(halohire);
                MELSAVEL.Common.SharedUI.Models.PHAppTiles.HaloHire = halohire;
                UpdateCode += MELSAVEL.Common.Enums.AppNameConverter.GetAppLetter(MELSAVEL.Common.Enums.AppNames.HaloHire);
            }



            if (MELSAVEL.Common.PHSettings.MedSyncDisplayIcon) 
            {
                var medsync = new MELSAVEL.Common.SharedUI.ViewModels.ApplicationTileViewModel(
                        MELSAVEL.Common.Enums.AppNames.MedSync,
                        "MedSync",
                        "Proactive Dispensing",
                        "/images/Icons/MedSync_Icon.png",
                            () => PHSubWindows.MedSyncWindow ??= new MELSAVEL.Common.SharedUI.Views.PHWeb.PHWebDashboard(MELSAVEL.Common.Enums.AppNames.MedSync),
                        0
                    );
                Tiles.Add(medsync);
                MELSAVEL.Common.SharedUI.Models.PHAppTiles.MedSync = medsync;
                UpdateCode += MELSAVEL.Common.Enums.AppNameConverter.GetAppLetter(MELSAVEL.Common.Enums.AppNames.MedSync);
            }

            if (MELSAVEL.Common.PHSettings.ChemLinkDisplayIcon)
            {
                // ChemLink's control and its view model are built lazily by CreateChemLinkWindow,
                // and only while ChemLinkWindow is still null.
                var chemlink = new MELSAVEL.Common.SharedUI.ViewModels.ApplicationTileViewModel(
                        MELSAVEL.Common.Enums.AppNames.ChemLink,
                        "ChemLink",
                        "Store Chat",
                        "/images/Icons/ChemLink_Icon.png",
                            () => PHSubWindows.ChemLinkWindow ??= CreateChemLinkWindow(),
                        0
                    );
                Tiles.Add(chemlink);
                MELSAVEL.Common.SharedUI.Models.PHAppTiles.ChemLink = chemlink;
                UpdateCode += MELSAVEL.Common.Enums.AppNameConverter.GetAppLetter(MELSAVEL.Common.Enums.AppNames.ChemLink);
            }


            // The letters follow the order of the checks above. For example, with only Quda and
            // Webbit enabled, the code is Quda's letter followed by Webbit's.
            MELSAVEL.Common.Settings.PHLocalSettings.RegistryLevel.UpdateCode = UpdateCode;
            return Tiles;
        }

        /// <summary>
        /// Returns the native or web ChemLink control, chosen by UseWebUI. In both cases it sets a
        /// new ChemLinkChatViewModel as the DataContext, so each control it creates gets its own
        /// chat state.
        /// </summary>
        private static UserControl CreateChemLinkWindow()
        {
            UserControl chemLinkControl;

            if (!MELSAVEL.Common.PHSettings.UseWebUI(MELSAVEL.Common.Enums.AppNames.ChemLink))
                chemLinkControl = new MELSAVEL.Common.SharedUI.Views.ChemLink.ChemLinkDashboard();
            else
                chemLinkControl = new MELSAVEL.Common.SharedUI.Views.PHWeb.PHWebDashboard(MELSAVEL.Common.Enums.AppNames.ChemLink);

            chemLinkControl.DataContext = new MELSAVEL.Common.SharedUI.ViewModels.ChemLink.ChemLinkChatViewModel();
            return chemLinkControl;
        }
    }
}
