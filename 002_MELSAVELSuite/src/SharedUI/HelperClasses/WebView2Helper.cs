using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using MELSAVEL.Common.ServiceHelpers.Logging;
using Microsoft.Web.WebView2.Core;

namespace MELSAVEL.Common.SharedUI.HelperClasses
{
    /// <summary>
    /// One WebView2 environment for every web dashboard, with its user data under
    /// %LocalAppData%\CylaNex\WebView2 (the install folder is not writable).
    /// </summary>
    public static class WebView2Helper
    {
        private static Task<CoreWebView2Environment> _environment;

        public static void LogRenderTier()
        {
            // The tier is in the high word: 0 software, 1 partial, 2 full hardware rendering.
            AppLogger.Info($"WPF render tier: {RenderCapability.Tier >> 16}");
        }

        /// <summary>
        /// Starts creating the environment (and so the runtime) before the first web dashboard
        /// needs it; a missing runtime is logged, and each dashboard reports it again.
        /// </summary>
        public static void PrewarmRuntime()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(() => GetEnvironmentAsync());
                AppLogger.Info("WebView2 runtime " + CoreWebView2Environment.GetAvailableBrowserVersionString());
            }
            catch (Exception ex)
            {
                AppLogger.Error("WebView2 runtime not available: " + ex.Message);
            }
        }

        public static Task<CoreWebView2Environment> GetEnvironmentAsync()
        {
            if (_environment == null || _environment.IsFaulted)
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CylaNex", "WebView2");
                _environment = CoreWebView2Environment.CreateAsync(null, folder);
            }
            return _environment;
        }
    }
}
