/*
 * Hands an address or path to the operating system shell. Empty input and launch failures are only
 * logged, so callers never get an exception.
 */
using System.Diagnostics;
using MELSAVEL.Common.ServiceHelpers.Logging;

namespace MELSAVEL.Common.Services
{
    /// <summary>Opens a web address in the default browser, or a file/program by its path.</summary>
    public static class URLOpener
    {
        public static void Open(string urlOrPath)
        {
            if (string.IsNullOrEmpty(urlOrPath))
            {
                AppLogger.Warning("Nothing to open: empty address");
                return;
            }
            try
            {
                // UseShellExecute lets a web address or document open through its associated
                // program rather than needing an executable.
                Process.Start(new ProcessStartInfo(urlOrPath) { UseShellExecute = true });
            }
            catch (System.Exception ex)
            {
                AppLogger.Error($"Could not open {urlOrPath}: {ex.Message}");
            }
        }
    }
}
