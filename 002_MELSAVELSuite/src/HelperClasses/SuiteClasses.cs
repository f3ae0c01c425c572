/*
 * Terminal licensing and dispense setup helpers. checkUpdateCompName collects the machine name,
 * the first active network adapter's hardware address, the registry version and the primary screen
 * size. It posts these to the license update endpoint and returns true only when the response
 * reports success. getBestWindow finds a loaded window on the UI thread to own the failure
 * message. getDispenseConfigs copies dispense login details fetched from the API into the shared
 * PHSettings.
 */
using MELSAVEL.Common;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Integration.Dispense;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Model;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI.Services;
using RestSharp;
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;

namespace MELSAVEL.Suite.HelperClasses
{
    public class SuiteClasses
    {
        public static bool checkUpdateCompName(Window curForm)
        {
            string address = "";
            try
            {
                // When no adapter is up, GetMacAddress returns null and ToString throws. The catch
                // logs and shows the exception, and address stays empty. An adapter that is up but
                // has no hardware address, such as loopback, gives an empty string without an
                // exception.
                address = GetMacAddress().ToString();
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogAndDisplay(ex);
            }

            // Logs whatever was found, which can be an empty line before the fallback below.
            AppLogger.Info(address);

            string compName = System.Environment.MachineName;
            // Either empty case ends with the machine name doubling as the MAC, so the license
            // call is always made with some identifier.
            if (string.IsNullOrEmpty(address))
            {
                address = compName;
            }

            TerminalDetails model = new TerminalDetails();
            model.compName = compName;
            model.MAC = address;
            model.version = PHLocalSettings.RegistryLevel.Version;
            model.ScreenHeight = SystemParameters.PrimaryScreenHeight;
            model.ScreenWidth = SystemParameters.PrimaryScreenWidth;

            // Posts the terminal details as the request body, with an empty resource argument.
            var y = ApiService.Select<AppResponse>(Method.Post, MELSAVEL.Common.APICalls.License.Update, "", model);

            // A null response counts as failure, so a call that returned nothing also shows the
            // terminal limit message and returns false.
            if (y?.status == ResponseStatusEnum.Success)
            {
                return true;
            }
            else
            {
                msgBox.Show(getBestWindow(), "You have no terminals left on your subscription, please remove a terminal (in settings on that installation) or contact Calnetec Support to increase your allowance", MessageBoxButton.OK, false);
                return false;
            }
        }

        public static Window getBestWindow()
        {
            Window openWindow = null;
            // WPF windows may only be read on their dispatcher thread. Off that thread, Invoke
            // blocks the caller until FindOpenWindow has run there.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                openWindow = FindOpenWindow();
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    openWindow = FindOpenWindow();
                });
            }
            return openWindow;
        }

        public static Window FindOpenWindow()
        {
            // Try MainWindow first
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded)
            {
                return Application.Current.MainWindow;
            }
            // Falls back to the first loaded window in Application.Windows order. Returns null if
            // none is loaded, and the message box then gets no owner.
            return Application.Current.Windows
                  .OfType<Window>()
                  .FirstOrDefault(w => w.IsLoaded);
        }

        public static void getDispenseConfigs(DispenseProviderIDs dispenseID)
        {
            // None skips the API call and leaves the current credentials untouched.
            if (dispenseID == DispenseProviderIDs.None) return;
            // The provider ID is sent as its integer value in text, for example an enum value of 3
            // becomes "3".
            DispenseSystems system = ApiService.Select<DispenseSystems>(Method.Get, Chemist.GetDispenseSystemSecurity, ((int)dispenseID).ToString());
            // A null response leaves the previous credentials and service settings in place.
            if (system != null)
            {
                PHSettings.current.dispenseConnectionInfo.CurrentLoginDetails.dbUser = system.dbUser;
                PHSettings.current.dispenseConnectionInfo.CurrentLoginDetails.dbPass = system.dbPass;
                PHSettings.current.dispenseConnectionInfo.CurrentLoginDetails.dbTestPass = system.dbTestPass;
                PHSettings.current.dispenseConnectionInfo.dispenseServiceSettingsJson = system.serviceSettingsJson;
            }
        }

        /// <summary>
        /// Takes the first adapter with status Up in the order GetAllNetworkInterfaces lists them,
        /// whatever its type.
        /// </summary>
        public static PhysicalAddress GetMacAddress()
        {
            // Return the physical address of the first connect NIC found
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus == OperationalStatus.Up)
                {
                    return nic.GetPhysicalAddress();
                }
            }
            return null;
        }
    }
}
