using System.Windows;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.SharedUI.Views.PHWeb;

namespace MELSAVEL.Common.SharedUI.Services
{
    /// <summary>
    /// The Cherub assistant: a web app in its own window, opened for the app on screen. Only one
    /// window is kept; asking again brings it forward with the new context.
    /// </summary>
    public static class CherubService
    {
        private static Window _window;
        private static PHWebDashboard _dashboard;

        public static void OpenChatbotWindow(AppNames app, CherubSection section)
        {
            if (_window != null)
            {
                _dashboard.HostBridge?.PushEvent("cherub.context", new { app = app.ToString(), section = section.ToString() });
                if (_window.WindowState == WindowState.Minimized) _window.WindowState = WindowState.Normal;
                _window.Activate();
                return;
            }

            _dashboard = new PHWebDashboard($"/#cherub?app={app}&section={section}", "Cherub");
            _window = new Window { Title = "Cherub Assistant", Content = _dashboard, Width = 420, Height = 640 };
            _window.Closed += (s, e) =>
            {
                _dashboard.Close();
                _dashboard = null;
                _window = null;
            };
            _window.Show();
        }
    }
}
