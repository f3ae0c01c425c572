/*
 * Logs and recovers from WebView2 child process failures throughout the app. Install registers
 * class-wide Loaded handlers for both WebView2 control types, so every instance loaded afterward
 * reaches OnWebViewLoaded. That handler hooks each control once: at once if CoreWebView2 already
 * exists, otherwise after initialization succeeds. A renderer, frame renderer or GPU process
 * failure queues a page reload on the dispatcher. A browser process exit is only logged.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using MELSAVEL.Common.ServiceHelpers.Logging;

namespace MELSAVEL.Suite.HelperClasses
{
    public static class WebView2ProcessGuard
    {
        /// <summary>
        /// Keyed weakly by control, so an entry never keeps a control alive and disappears once the
        /// control is collected. The value is unused; only the key's presence counts.
        /// </summary>
        private static readonly ConditionalWeakTable<object, object> _hooked = new ConditionalWeakTable<object, object>();

        public static void Install()
        {
            EventManager.RegisterClassHandler(
                typeof(WebView2CompositionControl),
                FrameworkElement.LoadedEvent,
                new RoutedEventHandler(OnWebViewLoaded));

            EventManager.RegisterClassHandler(
                typeof(WebView2),
                FrameworkElement.LoadedEvent,
                new RoutedEventHandler(OnWebViewLoaded));
        }

        private static void OnWebViewLoaded(object sender, RoutedEventArgs e)
        {
            var webView = sender as IWebView2;
            if (webView == null) return;

            object token;
            // Loaded can fire again for the same control. This check stops it getting a second
            // initialization or ProcessFailed handler, which Add would also reject by throwing on
            // a duplicate key.
            if (_hooked.TryGetValue(sender, out token)) return;
            _hooked.Add(sender, null);

            // The runtime type name, for example "WebView2" or "WebView2CompositionControl", tags
            // every log line for this control.
            string tag = sender.GetType().Name;

            if (webView.CoreWebView2 != null)
            {
                HookProcessFailed(webView, tag);
                return;
            }

            webView.CoreWebView2InitializationCompleted += (s, args) =>
            {
                // A success that still leaves CoreWebView2 null is neither hooked nor logged.
                if (args.IsSuccess && webView.CoreWebView2 != null)
                {
                    HookProcessFailed(webView, tag);
                }
                else if (!args.IsSuccess)
                {
                    AppLogger.Error($"[WebView2ProcessGuard:{tag}] CoreWebView2 initialisation failed: {args.InitializationException?.Message}");
                }
            };
        }

        private static void HookProcessFailed(IWebView2 webView, string tag)
        {
            var core = webView.CoreWebView2;
            core.ProcessFailed += (s, e) =>
            {
                string detail;
                try
                {
                    // Reading the failure details is wrapped so that an exception from the event
                    // args still leaves a logged failure.
                    detail = $"Kind={e.ProcessFailedKind} Reason={e.Reason} ExitCode={e.ExitCode} Description='{e.ProcessDescription}'";
                }
                catch (Exception ex)
                {
                    detail = $"(could not read failure args: {ex.Message})";
                }

                // Every failure kind is logged here. Kinds not listed in the switch below get no
                // other handling.
                AppLogger.Error($"[WebView2ProcessGuard:{tag}] WebView2 ProcessFailed — {detail}");

                switch (e.ProcessFailedKind)
                {
                    case CoreWebView2ProcessFailedKind.RenderProcessExited:
                    case CoreWebView2ProcessFailedKind.RenderProcessUnresponsive:
                    case CoreWebView2ProcessFailedKind.FrameRenderProcessExited:
                    case CoreWebView2ProcessFailedKind.GpuProcessExited:
                        // BeginInvoke queues the reload on the UI thread without blocking the
                        // failure callback. The null-conditionals skip it when there is no
                        // application or dispatcher.
                        Application.Current?.Dispatcher?.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                core.Reload();
                                AppLogger.Error($"[WebView2ProcessGuard:{tag}] Reloaded page after {e.ProcessFailedKind}.");
                            }
                            catch (Exception ex)
                            {
                                AppLogger.Error($"[WebView2ProcessGuard:{tag}] Reload after {e.ProcessFailedKind} failed: {ex.Message}");
                            }
                        }));
                        break;
                    case CoreWebView2ProcessFailedKind.BrowserProcessExited:
                        // No reload is attempted here; the message directs recovery to reopening
                        // the tile.
                        AppLogger.Error($"[WebView2ProcessGuard:{tag}] Browser process exited — tile must be reopened via Refresh apps.");
                        break;
                }
            };
        }
    }
}
