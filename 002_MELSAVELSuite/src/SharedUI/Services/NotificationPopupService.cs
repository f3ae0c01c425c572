using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Helper_Classes;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI.Models.EventModels;
using Newtonsoft.Json.Linq;

namespace MELSAVEL.Common.SharedUI.Services
{
    /// <summary>
    /// Clickable pop-up notifications in the screen's bottom-right corner; a click opens the app
    /// through NotificationInitialiser, and each closes by itself after a few seconds.
    /// </summary>
    public static class NotificationPopupService
    {
        private const int SecondsShown = 8;

        public static void OnEventReceived_EvermedNotification(object sender, EventArgs e)
        {
            Show(AppNames.None, "Evermed", "You have a new Evermed notification.");
        }

        /// <summary>
        /// Shows a pop-up for each "{App}.Notification" socket event (e.g. "HaloPay.Notification")
        /// whose app's notifications are on in the terminal settings. The JSON payload holds the
        /// message and the app's own data: TransactionID (HaloPay), the customer (HaloText),
        /// ThreadID (a DocLink HubMed support reply).
        /// </summary>
        public static void Listen()
        {
            WebsocketService.EventReceived += (name, payload) =>
            {
                const string suffix = ".Notification";
                if (name == null || !name.EndsWith(suffix) || !Enum.TryParse(name.Substring(0, name.Length - suffix.Length), out AppNames app))
                    return;
                var settings = PHLocalSettings.RegistryLevel;
                if (app == AppNames.HaloPay && !settings.HaloPayNotifications || app == AppNames.HaloText && !settings.HaloTextNotifications
                    || app == AppNames.DocLink && !settings.DocLinkConsultNotifications || app == AppNames.ZephyrClaims && !settings.ZephyrNotifications
                    || app == AppNames.MediDrop && !settings.MediDropNotifications)
                    return;
                try
                {
                    var json = JObject.Parse(payload ?? "{}");
                    object data = app == AppNames.HaloPay ? json.ToObject<TransactionEventData>()
                        : app == AppNames.HaloText ? json.ToObject<ContactModel>()
                        : app == AppNames.DocLink && json["ThreadID"] != null ? json.ToObject<HubMedSupportEventData>()
                        : null;
                    Show(app, app.GetDescription(), (string)json["message"], data);
                }
                catch (Exception ex)
                {
                    AppLogger.Error($"{name}: {ex.Message}");
                }
            };
        }

        public static void Show(AppNames app, string title, string message, object eventData = null)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null) return;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(() => Show(app, title, message, eventData)));
                return;
            }

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.Bold });
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap });
            int open = Application.Current.Windows.OfType<Window>().Count(w => "PHPopup".Equals(w.Tag));
            var popup = new Window
            {
                Tag = "PHPopup", Content = panel, Width = 320, SizeToContent = SizeToContent.Height, WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize, Topmost = true, ShowInTaskbar = false, ShowActivated = false, Cursor = System.Windows.Input.Cursors.Hand
            };
            popup.Loaded += (s, e) =>
            {
                popup.Left = SystemParameters.WorkArea.Right - popup.ActualWidth - 10;
                popup.Top = SystemParameters.WorkArea.Bottom - (popup.ActualHeight + 10) * (open + 1);
            };
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(SecondsShown) };
            timer.Tick += (s, e) => popup.Close();
            popup.Closed += (s, e) => timer.Stop();
            popup.MouseLeftButtonUp += (s, e) =>
            {
                popup.Close();
                NotificationInitialiser.Route(app, eventData);
            };
            popup.Show();
            timer.Start();
        }
    }
}
