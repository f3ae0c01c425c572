// Stand-in for the Notification.Wpf package (toast notifications), which no registry serves: only
// Show(title, message, type), drawn as a small window in the corner of the screen that closes
// itself after a few seconds or on a click.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace Notification.Wpf
{
    public enum NotificationType { Information, Success, Warning, Error }

    public interface INotificationManager
    {
        void Show(string title, string message, NotificationType type);
    }

    /// <summary>
    /// Holds no WPF object between calls, so it can be created where WPF does not run; only Show
    /// needs it.
    /// </summary>
    public class NotificationManager : INotificationManager
    {
        private static readonly TimeSpan ShowFor = TimeSpan.FromSeconds(5);

        public void Show(string title, string message, NotificationType type)
        {
            var dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
            dispatcher.BeginInvoke(new Action(() => ShowToast(title, message, type)));
        }

        private static void ShowToast(string title, string message, NotificationType type)
        {
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.Bold, Foreground = Brushes.White });
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Foreground = Brushes.White });
            var toast = new Window
            {
                Width = 320,
                SizeToContent = SizeToContent.Height,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                ShowActivated = false,
                Topmost = true,
                Background = (Brush)new BrushConverter().ConvertFromString(Colour(type)),
                Content = panel
            };
            // Placed in the bottom right corner of the work area once its height is known.
            toast.Loaded += (s, e) =>
            {
                toast.Left = SystemParameters.WorkArea.Right - toast.ActualWidth - 10;
                toast.Top = SystemParameters.WorkArea.Bottom - toast.ActualHeight - 10;
            };
            toast.MouseLeftButtonUp += (s, e) => toast.Close();
            var timer = new DispatcherTimer { Interval = ShowFor };
            timer.Tick += (s, e) => { timer.Stop(); toast.Close(); };
            toast.Show();
            timer.Start();
        }

        private static string Colour(NotificationType type)
        {
            switch (type)
            {
                case NotificationType.Success: return "#2E7D32";
                case NotificationType.Warning: return "#EF6C00";
                case NotificationType.Error: return "#C62828";
                default: return "#1565C0";
            }
        }
    }
}
