/*
 * The four public methods differ only in title and notification type, and all of them call Show.
 * Show resolves the notification manager from the container at each call and displays the toast on
 * the UI thread. A failure is logged rather than thrown, so a toast cannot break the code that
 * asked for it.
 */
using System;
using System.Windows;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.IOC.Autofac;
using Notification.Wpf;

namespace MELSAVEL.Common.SharedUI.NotificationManagerServices
{
    /// <summary>
    /// Toasts through the container's INotificationManager, shown on the UI thread so any thread
    /// may call.
    /// </summary>
    public static class Notifier
    {
        public static void Info(string message) => Show("CylaNex Hub", message, NotificationType.Information);
        public static void SuccessPH(string message) => Show("Success", message, NotificationType.Success);
        public static void WarningPH(string message) => Show("Warning", message, NotificationType.Warning);
        public static void ErrorPH(string message) => Show("Error", message, NotificationType.Error);

        private static void Show(string title, string message, NotificationType type)
        {
            var dispatcher = Application.Current?.Dispatcher;
            Action show = () =>
            {
                try
                {
                    AutofacServiceLocator.Instance.Resolve<INotificationManager>().Show(title, message, type);
                }
                catch (Exception ex)
                {
                    AppLogger.Error($"Notification '{message}' not shown: {ex.Message}");
                }
            };
            // With no application dispatcher, or when already on the UI thread, the toast is shown
            // inline. Otherwise BeginInvoke queues it, and the caller returns before it appears.
            if (dispatcher == null || dispatcher.CheckAccess()) show();
            else dispatcher.BeginInvoke(show);
        }
    }
}
