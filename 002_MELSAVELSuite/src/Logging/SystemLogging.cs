/*
 * Manages two text logs, an error log and a system log, in a folder under the user's local
 * application data. SetupLogging creates the folder and any missing empty files. The open methods
 * pass a file or the folder to the Windows shell, and ClearSystemLog truncates the system log.
 * When a file or folder is missing, the user sees a warning notification. Exceptions in the public
 * methods are caught and only written to the console, so callers never see them.
 */
using MELSAVEL.Common.SharedUI;
using System;
using System.Diagnostics;
using System.IO;

namespace MELSAVEL.Suite.Logging {
   
    public class SystemLogging
    {        
        #region Paths
        /// <summary>
        /// All three paths are built once, when the type is first used, from the per-user local
        /// application data folder.
        /// </summary>
        private static readonly string logDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Pharmacy Halo");
        private static readonly string errorLogFilePath = Path.Combine(logDirectory, "ErrorLog.txt");
        private static readonly string systemLogFilePath = Path.Combine(logDirectory, "SystemLog.txt");
        #endregion

        #region File Control

        public static void OpenErrorLogFile()
        {
            try
            {
                if (File.Exists(errorLogFilePath))
                {
                    OpenLogFile(errorLogFilePath);
                }
                else
                {
                    SharedUI.NotificationManagerServices.Notifier.WarningPH("Error log file not found.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error opening error log file: {ex.Message}");
            }
        }

        public static void OpenSystemLogFile()
        {
            try
            {
                if (File.Exists(systemLogFilePath))
                {
                    OpenLogFile(systemLogFilePath);
                }
                else
                {
                    SharedUI.NotificationManagerServices.Notifier.WarningPH("System log file not found.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error opening system log file: {ex.Message}");
            }
        }

        public static void OpenPharmacyHaloDirectory()
        {
            try
            {
                if (Directory.Exists(logDirectory))
                {
                    // The folder is given to the shell with the open verb, which shows it in a
                    // file browser window instead of running a program.
                    var startInfo = new ProcessStartInfo
                    {
                        FileName = logDirectory,
                        UseShellExecute = true,
                        Verb = "open"
                    };

                    Process.Start(startInfo);
                }
                else
                {
                    SharedUI.NotificationManagerServices.Notifier.WarningPH("Pharmacy Halo directory not found.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error opening Pharmacy Halo directory: {ex.Message}");
            }
        }
        #endregion

        #region Clear Loggers

        public static void ClearSystemLog()
        {
            try
            {
                if (File.Exists(systemLogFilePath))
                {
                    // Writing an empty string keeps the file but cuts it to zero bytes. The error
                    // log has no matching clear method here.
                    File.WriteAllText(systemLogFilePath, string.Empty);
                    SharedUI.NotificationManagerServices.Notifier.SuccessPH("System log has been cleared.");
                }
                else
                {
                    SharedUI.NotificationManagerServices.Notifier.WarningPH("System log file not found.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error clearing system log file: {ex.Message}");
            }
        }
        #endregion

        #region Setup

        /// <summary>
        /// The folder is created first because File.CreateText cannot create a file inside a folder
        /// that does not exist.
        /// </summary>
        public static void SetupLogging()
        {
            try
            {
                // Ensure Local Application Data directory exists
                if (!Directory.Exists(logDirectory))
                {
                    Directory.CreateDirectory(logDirectory);
                }

                // Ensure individual log files exist
                EnsureLogFileExists(errorLogFilePath);
                EnsureLogFileExists(systemLogFilePath);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error occurred during logging setup: " + ex.Message);
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// An existing file is left untouched, so its contents survive each setup.
        /// </summary>
        private static void EnsureLogFileExists(string logFilePath)
        {
            if (!File.Exists(logFilePath))
            {
                // The returned writer is disposed at once, so no handle stays open to block later
                // writes.
                using (File.CreateText(logFilePath))
                {
                    // File is created and immediately disposed
                }
            }
        }

        private static void OpenLogFile(string logFilePath)
        {
            // UseShellExecute is false by default on .NET Core. Without setting it true, starting
            // a .txt path fails instead of opening the file's associated program.
            var startInfo = new ProcessStartInfo
            {
                FileName = logFilePath,
                UseShellExecute = true // Opens with the default application
            };
            Process.Start(startInfo);
        }

        #endregion

    }

}
