using MELSAVEL.Common.Settings;
using System;
using System.IO;

namespace MELSAVEL.Common.ServiceHelpers.Logging
{
    /// <summary>
    /// The hub's log: lines go to %LocalAppData%\Pharmacy Halo\SystemLog.txt, errors also to
    /// ErrorLog.txt (the files the Suite's SystemLogging opens and clears). Info is written only
    /// while EnableLogging is on; warnings and errors always. A failing write is dropped, so
    /// logging never stops the caller.
    /// </summary>
    public static class AppLogger
    {
        private static readonly object _lock = new object();
        /// <summary>%LocalAppData%\Pharmacy Halo: the hub's log files, and its loading phrases.</summary>
        public static readonly string LogDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Pharmacy Halo");
        private static readonly string SystemLogPath = Path.Combine(LogDirectory, "SystemLog.txt");
        private static readonly string ErrorLogPath = Path.Combine(LogDirectory, "ErrorLog.txt");

        public static void Info(string message)
        {
            if (PHLocalSettings.RegistryLevel.EnableLogging)
                Write("INFO", message, false);
        }

        public static void Warning(string message) => Write("WARNING", message, false);

        public static void Error(string message) => Write("ERROR", message, true);

        private static void Write(string level, string message, bool isError)
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{level}] {message}{Environment.NewLine}";
            lock (_lock)
            {
                try
                {
                    Directory.CreateDirectory(LogDirectory);
                    File.AppendAllText(SystemLogPath, line);
                    if (isError) File.AppendAllText(ErrorLogPath, line);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Log write failed: " + ex.Message);
                }
            }
        }
    }
}
