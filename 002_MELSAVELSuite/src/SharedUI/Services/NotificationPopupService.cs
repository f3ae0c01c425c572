/*
 * Builds each popup as a borderless, topmost window in code, stacks it above the popups already
 * open, and pairs it with a timer that closes it. A call from another thread is re-posted to the
 * UI thread before any WPF object is created. A click closes the popup and passes app and
 * eventData to NotificationInitialiser.Route.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MELSAVEL.Common.Enums;

namespace MELSAVEL.Common.SharedUI.Services
{
    /// <summary>
    /// Clickable pop-up notifications in the screen's bottom-right corner; a click opens the app
    /// through NotificationInitialiser, and each closes by itself after a few seconds.
    /// </summary>
    public static class NotificationPopupService
    {
        // The chemist's NotificationWaitTime; 8 seconds while it is 0 or not loaded.
        private static int SecondsShown => PHSettings.current?.chemistProfile?.NotificationWaitTime > 0 ? PHSettings.current.chemistProfile.NotificationWaitTime : 8;

        public static void OnEventReceived_EvermedNotification(object sender, EventArgs e)
        {
            Show(AppNames.Hub, "Evermed", "You have a new Evermed notification.");
        }

        public static void Show(AppNames app, string title, string message, object eventData = null)
        {
            var dispatcher = Application.Current?.Dispatcher;
            // Without a running application there is no dispatcher, and the popup is dropped
            // silently.
            if (dispatcher == null) return;
            if (!dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(() => Show(app, title, message, eventData)));
                return;
            }

            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.Bold });
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap });
            // The count of windows tagged "PHPopup" picks the stack slot: with two open, the new
            // popup takes slot three. Popups that stay open do not move when an earlier one
            // closes.
            int open = Application.Current.Windows.OfType<Window>().Count(w => "PHPopup".Equals(w.Tag));
            var popup = new Window
            {
                Tag = "PHPopup", Content = panel, Width = 320, SizeToContent = SizeToContent.Height, WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize, Topmost = true, ShowInTaskbar = false, ShowActivated = false, Cursor = System.Windows.Input.Cursors.Hand
            };
            popup.Loaded += (s, e) =>
            {
                popup.Left = SystemParameters.WorkArea.Right - popup.ActualWidth - 10;
                // The slot height is the popup's own height plus a 10-pixel gap. With ActualHeight
                // 80 and one popup open, Top is WorkArea.Bottom minus 180.
                popup.Top = SystemParameters.WorkArea.Bottom - (popup.ActualHeight + 10) * (open + 1);
            };
            var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(SecondsShown) };
            timer.Tick += (s, e) => popup.Close();
            // Stopping the timer on Closed, whether the popup closed by click or by tick, keeps it
            // from ticking again on a window that is already closed.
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
