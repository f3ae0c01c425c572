using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Settings;
using MELSAVEL.Suite;

namespace MELSAVEL.Common.SharedUI.Services
{
    /// <summary>
    /// A hotfix is the update hand-over started by hand from the hub settings. Before the hub
    /// closes for it, the Windows user who asked and the version then are written to a file that
    /// every user can read (%ProgramData%\CylaNex\HotfixRequest.txt); the next start reads it.
    /// </summary>
    public static class HotfixFlowCoordinator
    {
        private static string RecordPath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "CylaNex", "HotfixRequest.txt");

        /// <summary>
        /// True when a hotfix is pending and this process runs as another user than the one who
        /// asked for it. The record stays for that user's next start.
        /// </summary>
        public static bool IsPatchRestartAsDifferentUser(out string askedBy)
        {
            askedBy = null;
            try
            {
                if (!File.Exists(RecordPath)) return false;
                askedBy = File.ReadAllLines(RecordPath)[0];
            }
            catch (Exception ex)
            {
                AppLogger.Error("Hotfix record unreadable: " + ex.Message);
                return false;
            }
            return !string.Equals(askedBy, Environment.UserName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// First start after a hotfix: tells the user whether the version changed and removes the
        /// record.
        /// </summary>
        public static Task RunStartupCheckAsync(Window owner)
        {
            if (!File.Exists(RecordPath)) return Task.CompletedTask;
            var lines = File.ReadAllLines(RecordPath);
            File.Delete(RecordPath);

            string before = lines.Length > 1 ? lines[1] : "";
            string now = PHLocalSettings.RegistryLevel.Version;
            AppLogger.Info($"Startup after hotfix: version {before} -> {now}");
            msgBox.Show(owner, before != now
                    ? $"The hotfix has been installed. CylaNex Hub is now on version {now}."
                    : "The hotfix was not installed. Your Hub has not been changed.",
                MessageBoxButton.OK, false, "Hotfix");
            return Task.CompletedTask;
        }

        /// <summary>
        /// Asks, records the request, then runs the update hand-over. When HaloPatch was not
        /// started the hub stays open, so the record is removed again.
        /// </summary>
        public static async Task RunAsync(Window owner)
        {
            if (msgBox.Show(owner, "Download and install the latest hotfix now? CylaNex Hub will close while it is installed.",
                    MessageBoxButton.YesNo, false, "Hotfix") != MessageBoxResult.Yes)
                return;

            Directory.CreateDirectory(Path.GetDirectoryName(RecordPath));
            File.WriteAllLines(RecordPath, new[] { Environment.UserName, PHLocalSettings.RegistryLevel.Version });
            AppLogger.Info($"Hotfix requested by {Environment.UserName}");

            // Lets the confirmation close before the download blocks the UI thread.
            await Task.Yield();
            try
            {
                UpdaterService.RunUpdateProcess(true, true);   // already asked above
            }
            finally
            {
                if (Process.GetProcessesByName("HaloPatch").Length == 0)
                    File.Delete(RecordPath);
            }
        }
    }
}
