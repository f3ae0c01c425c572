using System.Windows;

namespace MELSAVEL.Common.SharedUI.HelperClasses
{
    public static class WindowExtensions
    {
        /// <summary>
        /// ShowDialog owned by the best visible window, so the dialog stays in front of the hub.
        /// </summary>
        public static bool? ShowDialogPH(this Window window)
        {
            var owner = SafeWindowFinder.GetBestWindow();
            if (window.Owner == null && owner != null && owner != window)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            return window.ShowDialog();
        }
    }
}
