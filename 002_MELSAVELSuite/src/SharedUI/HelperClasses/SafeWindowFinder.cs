using System.Linq;
using System.Windows;

namespace MELSAVEL.Common.SharedUI.HelperClasses
{
    /// <summary>
    /// Finds a window to own a dialog: the active one, else the main hub window, else any visible
    /// one (not a notification pop-up); null when none is showing.
    /// </summary>
    public static class SafeWindowFinder
    {
        public static Window GetBestWindow()
        {
            var app = Application.Current;
            if (app == null) return null;
            if (!app.Dispatcher.CheckAccess()) return app.Dispatcher.Invoke(GetBestWindow);

            var windows = app.Windows.OfType<Window>().Where(w => w.IsVisible && !"PHPopup".Equals(w.Tag)).ToList();
            return windows.FirstOrDefault(w => w.IsActive)
                ?? (Suite.PHSubWindows.PHWindow?.IsVisible == true ? Suite.PHSubWindows.PHWindow : null)
                ?? windows.LastOrDefault();
        }
    }
}
