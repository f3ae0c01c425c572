using System;
using System.Windows;
using MELSAVEL.Common.Enums;

namespace MELSAVEL.Common.SharedUI.Services
{
    /// <summary>
    /// Holds the hub's handler for notification clicks (App.RestoreAppFromNotification) and routes
    /// each click to it on the UI thread.
    /// </summary>
    public static class NotificationInitialiser
    {
        private static Action<AppNames, object> _restoreApp;

        public static void Initialise(Action<AppNames, object> restoreApp)
        {
            _restoreApp = restoreApp;
        }

        /// <summary>Opens the app a notification is about; eventData is the app's own payload.</summary>
        public static void Route(AppNames app, object eventData)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() => _restoreApp?.Invoke(app, eventData)));
        }
    }
}
