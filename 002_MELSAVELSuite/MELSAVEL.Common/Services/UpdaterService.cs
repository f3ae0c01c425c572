using System;
using System.Diagnostics;
using System.IO;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Settings;
using RestSharp;

namespace MELSAVEL.Common.Services
{
    /// <summary>
    /// Update hand-over: asks the backend for the latest hub version; when it is newer than the
    /// installed one (or an update is forced), downloads the new exe to a temporary file, starts
    /// HaloPatch.exe from the hub's folder with (own pid, downloaded path, version) and ends the hub.
    /// </summary>
    public static class UpdaterService
    {
        public static Func<string, bool> AskUser { get; set; }   // seam: set by the hub (yes/no question to the user)
        /// <summary>Starts the updater; replaceable so tests can see the hand-over.</summary>
        public static Action<ProcessStartInfo> Launch { get; set; } = psi => Process.Start(psi);
        /// <summary>Ends the hub once HaloPatch runs; replaceable so tests keep their process.</summary>
        public static Action ExitHub { get; set; } = () => Environment.Exit(0);

        private class LatestVersion { public string version { get; set; } }

        /// <param name="silent">install without asking the user</param>
        /// <param name="force">install even when the latest version is not newer (the main window's Update button)</param>
        /// <param name="keepRunning">hand over without ending the hub (HaloPatch then waits for it to close)</param>
        public static void RunUpdateProcess(bool silent, bool force = false, bool keepRunning = false)
        {
            try
            {
                var current = PHLocalSettings.RegistryLevel.Version;
                var latest = CylaNexAPI.Read<LatestVersion>(CylaNexAPI.Send(Method.Get, APICalls.UpdateCalls.Latest, "", null, null, false))?.version;
                if (string.IsNullOrEmpty(latest))
                {
                    UpdLogger.Warning("No latest version from the backend");
                    return;
                }
                if (!force && !IsNewer(latest, current))
                {
                    UpdLogger.Info($"Hub is up to date ({current})");
                    PHLocalSettings.RegistryLevel.ForceUpdate = false;
                    return;
                }
                // A declined update stays offered by the main window's Update button (ForceUpdate).
                PHLocalSettings.RegistryLevel.ForceUpdate = !silent && !(AskUser?.Invoke($"Version {latest} of the CylaNex Hub is available (installed: {current}). Install it now? The Hub will restart.") ?? true);
                if (PHLocalSettings.RegistryLevel.ForceUpdate)
                    return;

                var bytes = CylaNexAPI.Client().DownloadData(new RestRequest(APICalls.UpdateCalls.Download + "/" + Uri.EscapeDataString(latest)));
                if (bytes == null || bytes.Length == 0)
                {
                    UpdLogger.Warning($"Download of version {latest} failed");
                    return;
                }
                var folder = Path.Combine(Path.GetTempPath(), "CylaNex", "Updates");
                Directory.CreateDirectory(folder);
                var exePath = Path.Combine(folder, $"ZalroTroHub_{latest}.exe");
                File.WriteAllBytes(exePath, bytes);

                var patcher = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HaloPatch.exe");
                var pid = Process.GetCurrentProcess().Id;
                UpdLogger.Info($"Handing over to {patcher}: {pid} {exePath} {latest}");
                Launch(new ProcessStartInfo(patcher, $"{pid} \"{exePath}\" \"{latest}\"")
                {
                    UseShellExecute = false,
                    WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory
                });
                if (!keepRunning) ExitHub();
            }
            catch (Exception ex)
            {
                AppLogger.Error("Update failed: " + ex.Message);
            }
        }

        private static bool IsNewer(string latest, string current)
        {
            if (!Version.TryParse(latest, out var l)) return false;
            return !Version.TryParse(current, out var c) || l > c;
        }
    }
}
