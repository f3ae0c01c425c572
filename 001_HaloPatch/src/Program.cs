/*
 * Replaces the Hub executable in this program's own folder with a downloaded build, then records
 * the new version. Main checks its three arguments (process id, downloaded exe path, version),
 * waits for that process to exit, swaps the files with retries and a restore path, writes the
 * version to the current user's registry and to a text file, and shows the user a message box.
 * Each early check returns its own exit code, and any later exception returns 99. Every step is
 * logged to a file in the temp folder.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace HaloPatch
{
    internal class Program
    {
        /// <summary>
        /// Resolved against the folder this program runs from, so the program must sit beside the
        /// Hub executable.
        /// </summary>
        private const string MainExeName = "ZalroTroHub.exe";
        /// <summary>
        /// Holds the previous executable during a swap and is deleted once the new file is in
        /// place.
        /// </summary>
        private const string ArchiveExeName = "ZalroTroHub_archive.exe";
        private const string RegistrySubKey = @"SOFTWARE\CylaNex";
        private const string RegistryValueName = "Version";
        private const string FailedMessage = "The CylaNex Hub update did not finish installing.\r\n\r\nPlease open the Hub again from your desktop. If this keeps happening, contact CylaNex support.";

        /// <summary>
        /// Exit codes are 1 for fewer than three arguments, 2 for a non-integer pid, 3 for a blank
        /// path, 4 for a missing download, 5 for a missing target, 0 on success and 99 for any
        /// exception. Arguments after the third are ignored.
        /// </summary>
        private static int Main(string[] args)
        {
            try
            {
                if (args.Length < 3)
                {
                    Log("Invalid arguments supplied.");
                    TellUser(FailedMessage, true);
                    return 1;
                }

                if (!int.TryParse(args[0], out int processId))
                {
                    Log("Could not parse process id.");
                    TellUser(FailedMessage, true);
                    return 2;
                }

                string downloadedExePath = args[1];
                // The version string is not checked, so whatever is passed, even an empty string,
                // goes into the registry and the marker file.
                string version = args[2];

                if (string.IsNullOrWhiteSpace(downloadedExePath))
                {
                    Log("Downloaded exe path was empty.");
                    TellUser(FailedMessage, true);
                    return 3;
                }

                if (!File.Exists(downloadedExePath))
                {
                    Log("Downloaded exe file does not exist: " + downloadedExePath);
                    TellUser(FailedMessage, true);
                    return 4;
                }

                string currentFolder = AppDomain.CurrentDomain.BaseDirectory;
                string targetExePath = System.IO.Path.Combine(currentFolder, MainExeName);
                string archiveExePath = System.IO.Path.Combine(currentFolder, ArchiveExeName);

                Log("HaloPatch starting.");
                Log("Install folder: " + currentFolder);
                Log("Target exe: " + targetExePath);
                Log("Archive exe: " + archiveExePath);
                Log("Downloaded exe: " + downloadedExePath);
                Log("Target version: " + version);

                if (!File.Exists(targetExePath))
                {
                    Log("Target ZalroTroHub.exe was not found.");
                    TellUser(FailedMessage, true);
                    return 5;
                }

                // This must come before the swap, because Windows normally keeps a running
                // executable's file locked and the move would fail.
                WaitForProcessToExit(processId);

                ReplaceExeWithRetry(targetExePath, archiveExePath, downloadedExePath, maxAttempts: 10, delayMs: 1000);
                // A failure here throws and Main returns 99, even though the executable has
                // already been replaced. A failure in the marker write that follows is only
                // logged.
                UpdateRegistryVersion(version);
                WriteVersionMarker(currentFolder, version);

                Log("Hotfix completed successfully. Asking the user to reopen the Hub.");
                TellUser(
                    "CylaNex Hub has been updated to version " + version + "." + Environment.NewLine + Environment.NewLine + "Please open the Hub again from your desktop.",
                    false);
                return 0;
            }
            catch (Exception ex)
            {
                Log("Fatal error: " + ex);
                TellUser(FailedMessage, true);
                return 99;
            }
        }

        /// <summary>
        /// Any failure to show the box is only logged, so the exit code Main returns is never
        /// changed by it.
        /// </summary>
        private static void TellUser(string message, bool isError)
        {
            try
            {
                MessageBox.Show(
                    message,
                    "CylaNex Hub",
                    MessageBoxButtons.OK,
                    isError ? MessageBoxIcon.Warning : MessageBoxIcon.Information,
                    MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.DefaultDesktopOnly);
            }
            catch (Exception ex)
            {
                Log("Could not show message to the user: " + ex.Message);
            }
        }

        /// <summary>
        /// If no process has this id, GetProcessById throws. That case, and any other failure, is
        /// logged as already closed. The 1.5 second pause runs in both cases.
        /// </summary>
        private static void WaitForProcessToExit(int processId)
        {
            try
            {
                var process = Process.GetProcessById(processId);
                Log("Waiting for process to exit. PID=" + processId);
                process.WaitForExit();
            }
            catch
            {
                Log("Process was already closed. PID=" + processId);
            }

            Thread.Sleep(1500);
        }

        /// <summary>
        /// With 10 attempts and a 1000 ms delay, the worst case is 9 sleeps, or about 9 seconds,
        /// plus the time the attempts take. There is no sleep after the last attempt, and then the
        /// last error is rethrown wrapped.
        /// </summary>
        private static void ReplaceExeWithRetry(
            string targetExePath,
            string archiveExePath,
            string downloadedExePath,
            int maxAttempts,
            int delayMs)
        {
            Exception lastException = null;

            for (int attempt = 1; attempt <= maxAttempts; attempt++)
            {
                try
                {
                    Log("Replace attempt " + attempt + " starting.");

                    // After a failed restore the archive is the only copy of the current exe, so
                    // it is kept and stays the archive for this attempt.
                    if (File.Exists(archiveExePath) && File.Exists(targetExePath))
                    {
                        File.Delete(archiveExePath);
                        Log("Deleted previous archive exe.");
                    }

                    if (File.Exists(targetExePath))
                    {
                        // The two-argument File.Move throws if the destination exists, which is
                        // why any stale archive is deleted first.
                        File.Move(targetExePath, archiveExePath);
                        Log("Moved current exe to archive.");
                    }

                    try
                    {
                        // This moves the download rather than copying it. After a success the
                        // downloaded path no longer exists.
                        File.Move(downloadedExePath, targetExePath);
                        Log("Moved downloaded exe into target location.");
                    }
                    catch
                    {
                        Log("Failed moving downloaded exe into target location. Attempting restore.");

                        // The restore runs only when the target is absent, so an existing file at
                        // the target is never overwritten.
                        if (File.Exists(archiveExePath) && !File.Exists(targetExePath))
                        {
                            File.Move(archiveExePath, targetExePath);
                            Log("Restore of archive completed.");
                        }

                        // Rethrowing lets the outer catch count this attempt and retry. If the
                        // restore itself failed, the next attempt finds the archive with no target
                        // and keeps the archive.
                        throw;
                    }

                    // A failure to delete the archive is logged and does not fail the update.
                    TryDeleteArchive(archiveExePath);
                    return;
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    Log("Replace attempt " + attempt + " failed: " + ex.Message);

                    if (attempt < maxAttempts)
                    {
                        Thread.Sleep(delayMs);
                    }
                }
            }

            throw new Exception("Failed to replace ZalroTroHub.exe after multiple attempts.", lastException);
        }

        private static void TryDeleteArchive(string archiveExePath)
        {
            try
            {
                if (File.Exists(archiveExePath))
                {
                    File.Delete(archiveExePath);
                    Log("Archive exe deleted.");
                }
            }
            catch (Exception ex)
            {
                Log("Could not delete archive exe: " + ex.Message);
            }
        }

        private static void UpdateRegistryVersion(string version)
        {
            Log("Updating registry version to " + version);

            // CreateSubKey opens the key if it exists and creates it otherwise. It is under the
            // current user's hive, so it needs no machine-wide rights.
            using (var key = Registry.CurrentUser.CreateSubKey(RegistrySubKey))
            {
                if (key == null)
                {
                    throw new Exception("Failed to open or create registry key.");
                }

                // The version is stored as a REG_SZ string value.
                key.SetValue(RegistryValueName, version, RegistryValueKind.String);
            }

            Log("Registry version updated.");
        }

        /// <summary>
        /// Overwrites HubVersion.txt in the install folder with just the version text. Errors are
        /// logged, not rethrown.
        /// </summary>
        private static void WriteVersionMarker(string installFolder, string version)
        {
            try
            {
                string versionFilePath = System.IO.Path.Combine(installFolder, "HubVersion.txt");
                File.WriteAllText(versionFilePath, version);
                Log("Version marker written.");
            }
            catch (Exception ex)
            {
                Log("Could not write version marker: " + ex.Message);
            }
        }

        /// <summary>
        /// Each call creates the folder if needed and appends one line in the form "[yyyy-MM-dd
        /// HH:mm:ss] message" using local time. All errors are swallowed, so Log never throws and
        /// can be called safely from catch blocks.
        /// </summary>
        private static void Log(string message)
        {
            try
            {
                string tempFolder = System.IO.Path.Combine(
                    System.IO.Path.GetTempPath(),
                    "CylaNex",
                    "HaloPatch");

                Directory.CreateDirectory(tempFolder);

                string logPath = System.IO.Path.Combine(tempFolder, "HaloPatch.log");
                string line = string.Format(
                    "[{0:yyyy-MM-dd HH:mm:ss}] {1}{2}",
                    DateTime.Now,
                    message,
                    Environment.NewLine);

                File.AppendAllText(logPath, line);
            }
            catch
            {
            }
        }
    }
}
