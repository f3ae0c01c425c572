/*
 * Backs a window that presents the suite's apps. Its commands open an info page for an app, send a
 * staff request for more information about an app, refresh the hub and web apps, or close the
 * window. The string commands receive an app name as the command parameter. That name is
 * lower-cased and matched against the same six names in two switches: one picks a URL and the
 * other picks an AppNames value. The window given to the constructor owns the confirmation prompt
 * and is the window that RefreshApps and CloseWindow close.
 */
using System;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Models.Requests;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.SharedUI.Classes;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.NotificationManagerServices;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.ViewModels.Base;

namespace MELSAVEL.Suite.ViewModels.Common
{
    public class AppInfoViewModel : ViewModelBase
    {
        // window that we'll be showing on
        Window _curWindow;

        public AppInfoViewModel(Window curWindow)
        {
            _curWindow = curWindow;
        }

        #region Commands

        /// <summary>
        /// Each read of these expression-bodied properties builds a new RelayCommand. The two
        /// string commands take the app name from the command parameter.
        /// </summary>
        public ICommand ReadMoreCommand =>
            new RelayCommand<string>(OpenAppURL);

        public ICommand RequestInfoCommand =>
            new RelayCommand<string>(RequestMoreInfoByName);

        public ICommand RefreshAppsCommand =>
            new RelayCommand(RefreshApps);

        public ICommand CloseCommand =>
            new RelayCommand(CloseWindow);

        #endregion

        #region Methods

        private void OpenAppURL(string appName)
        {
            string url;
            // Names are compared after ToLower, so "DocLink" and "doclink" match the same case.
            // Any name not listed, including the empty string, falls to the default and gets the
            // same address as "quda".
            switch (appName.ToLower())
            {
                case "quda":
                    url = "https://www.suiteapps.example/";
                    break;
                case "doclink":
                    url = "https://www.suiteapps.example/doclink/";
                    break;
                case "webbit":
                    url = "https://www.suiteapps.example/webbit/";
                    break;
                case "halotext":
                    url = "https://www.suiteapps.example/halotext/";
                    break;
                case "halopay":
                    url = "https://www.suiteapps.example/halopay/";
                    break;
                case "zephyr":
                    url = "https://www.suiteapps.example/zephyr/";
                    break;
                default:
                    url = "https://www.suiteapps.example/";
                    break;
            }

            // A failure to launch is only logged. The user sees no notification here, unlike the
            // failure path of RequestMoreInfoByName.
            try
            {
                URLOpener.Open(url);
                AppLogger.Info($"Opened URL for {appName}: {url}");
            }
            catch (Exception ex)
            {
                AppLogger.Error($"Failed to open URL for {appName}: {ex.Message}");
            }
        }

        /// <summary>
        /// Sends a request only after three gates pass in order: the name maps to a known app, the
        /// user answers Yes, and a logged-in staff member is found. An empty or null name returns
        /// before any lookup.
        /// </summary>
        private void RequestMoreInfoByName(string appName)
        {
            if (string.IsNullOrEmpty(appName)) return;

            AppNames curApp = GetAppEnumFromName(appName);
            if (curApp == AppNames.None)
            {
                UpdLogger.Warning($"Unknown app name: {appName}");
                return;
            }

            // The prompt is owned by _curWindow. Any answer other than Yes, including dismissing
            // the prompt, returns here without contacting staff services.
            var resultMessage = msgBox.Show(_curWindow,
                "Clicking this will send a request to our staff. We'll give you a call with more information about the app.",
                MessageBoxButton.YesNo,
                false,
                "Request Information");

            if (resultMessage != MessageBoxResult.Yes)
                return;

            try
            {
                Staff curStaff = StaffServices.GetStaffLogin();
                // When no staff member is logged in, the request is dropped with neither a
                // notification nor a log entry.
                if (curStaff == null)
                {
                    return;
                }

                AppInfoRequest request = new AppInfoRequest()
                {
                    AppID = curApp,
                    StaffName = curStaff.staffName
                };

                // Exceptions from the staff lookup or from PingService land in the catch below,
                // which both shows an error toast and logs the message.
                PingService.RequestAppInfo(request);
            }
            catch (Exception ex)
            {
                Notifier.ErrorPH("An error occurred while requesting more information.");
                AppLogger.Error($"Exception requesting more info for {appName}: {ex.Message}");
            }
        }

        /// <summary>
        /// Keeps the same six names as the switch in OpenAppURL; "zephyr" maps to ZephyrClaims. Any
        /// other name yields AppNames.None, which RequestMoreInfoByName treats as unknown and logs
        /// as a warning.
        /// </summary>
        private AppNames GetAppEnumFromName(string appName)
        {
            switch (appName.ToLower())
            {
                case "quda":
                    return AppNames.Quda;
                case "doclink":
                    return AppNames.DocLink;
                case "webbit":
                    return AppNames.Webbit;
                case "halotext":
                    return AppNames.HaloText;
                case "halopay":
                    return AppNames.HaloPay;
                case "zephyr":
                    return AppNames.ZephyrClaims;
                default:
                    return AppNames.None;
            }
        }

        /// <summary>
        /// The success toast appears only after RefreshHubAndWebApps returns without throwing. The
        /// window is closed on both outcomes, because Close sits after the try/catch.
        /// </summary>
        private void RefreshApps()
        {
            try
            {
                PHSubWindows.RefreshHubAndWebApps();
                Notifier.SuccessPH("Refreshing apps...");
            }
            catch (Exception ex)
            {
                Notifier.ErrorPH("Could not refresh the apps. Please contact Support!");
                AppLogger.Error($"Refresh apps failed: {ex.Message}");
            }

            _curWindow.Close();
        }

        private void CloseWindow()
        {
            _curWindow.Close();
        }

        #endregion
    }
}
