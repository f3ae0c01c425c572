/*
 * Hosts one hub web app in a WebView2 control: it navigates to BaseUrl plus a route and passes web
 * messages through a PHWebHostBridge. Start creates a fresh browser control and adds the dashboard
 * to the static Open list. If a session reset is pending, it clears the profile's browsing data
 * before navigating. HostBridge is exposed only after a successful navigation. Refresh reloads in
 * place when it can; otherwise Close disposes the control and Start builds a new one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.Services;
using Microsoft.Web.WebView2.Wpf;

namespace MELSAVEL.Common.SharedUI.Views.PHWeb
{
    /// <summary>
    /// A hub web app in WebView2: the web apps' base address (setting WebAppUrl) plus the app's
    /// route, e.g. "/#halotext".
    /// </summary>
    public class PHWebDashboard : UserControl
    {
        /// <summary>Every dashboard not yet closed, so the hub can close them all on exit.</summary>
        internal static readonly List<PHWebDashboard> Open = new List<PHWebDashboard>();

        private readonly string _route;
        private readonly string _name;
        private readonly PHWebHostBridge _bridge = new PHWebHostBridge();
        private WebView2 _webView;
        private bool _ready;

        public PHWebDashboard(AppNames app) : this("/#" + app.ToString().ToLowerInvariant(), app.ToString()) { }

        public PHWebDashboard(string route, string name)
        {
            _route = route;
            _name = name;
            // Takes the route's first segment as the event prefix: "/#settings/integrations" trims
            // to "settings/integrations", splits to "settings" and gives "settings."; a query
            // string is cut off the same way.
            _bridge.EventPrefix = route.TrimStart('/', '#').Split('?', '/')[0].ToLowerInvariant() + ".";
            // Posts made before the browser core exists, or after Close, are dropped.
            _bridge.Post = json => _webView?.CoreWebView2?.PostWebMessageAsJson(json);
            Start();
        }

        /// <summary>Null until the page has loaded, so callers wait for it.</summary>
        public PHWebHostBridge HostBridge => _ready ? _bridge : null;

        public static string BaseUrl => PHLocalSettings.RegistryLevel.WebAppUrl.TrimEnd('/');

        private async void Start()
        {
            if (!Open.Contains(this)) Open.Add(this);
            _ready = false;
            // The local copy lets the catch check whether this start is still the current one; if
            // Close or Refresh has replaced _webView in the meantime, the error text must not
            // overwrite the newer content.
            var webView = _webView = new WebView2();
            Content = webView;
            try
            {
                await webView.EnsureCoreWebView2Async(await WebView2Helper.GetEnvironmentAsync());
                var core = webView.CoreWebView2;
                if (PHWebHostBridge.SessionResetPending)
                {
                    // The flag is cleared before the awaited call, so only the next dashboard to
                    // start performs the reset.
                    PHWebHostBridge.SessionResetPending = false;
                    await core.Profile.ClearBrowsingDataAsync();
                }
                core.WebMessageReceived += (s, e) => _bridge.OnMessage(e.WebMessageAsJson);
                // _ready follows navigation, so HostBridge is null while any navigation is running
                // and after a failed one.
                core.NavigationStarting += (s, e) => _ready = false;
                core.NavigationCompleted += (s, e) => _ready = e.IsSuccess;
                core.Navigate(BaseUrl + _route);
            }
            catch (Exception ex)
            {
                AppLogger.Error($"Web app {_name} could not start: {ex.Message}");
                if (_webView == webView)
                    Content = new TextBlock { Text = "This app could not be loaded. Use 'Refresh apps' to try again.", Margin = new System.Windows.Thickness(20) };
            }
        }

        /// <summary>
        /// Reloads the page; a dead browser process, a pending session reset or a failed start
        /// gets a new browser control.
        /// </summary>
        public void Refresh()
        {
            if (!PHWebHostBridge.SessionResetPending && _webView?.CoreWebView2 != null)
            {
                try
                {
                    _webView.CoreWebView2.Reload();
                    return;
                }
                catch (Exception ex)
                {
                    AppLogger.Warning($"Web app {_name} reload failed, restarting it: {ex.Message}");
                }
            }
            Close();
            Start();
        }

        public void Close()
        {
            Open.Remove(this);
            _ready = false;
            _webView?.Dispose();
            _webView = null;
            Content = null;
        }
    }
}
