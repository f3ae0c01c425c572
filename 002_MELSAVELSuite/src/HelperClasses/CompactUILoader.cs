/*
 * Rebuilds the Quda dashboard on the UI thread. It picks the full or low-resolution control, gives
 * it the application's first merged resource dictionary, and then either puts it into the existing
 * Quda window's content or stores it as that window when none exists yet.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELSAVEL.Suite.HelperClasses
{
    public static class CompactUILoader
    {
        public static void UpdateCompactUI(bool isLowRes)
        {
            // Dispatcher.Invoke runs the block synchronously on the UI thread, so WPF controls are
            // built there even when the caller runs on another thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                UserControl newCompactUI;
                if (!isLowRes)
                    newCompactUI = new Quda.QudaDashboard();
                else
                    newCompactUI = new Quda.QudaDashboard_LowRes();

                // Copy resources
                newCompactUI.Resources.MergedDictionaries.Add(Application.Current.Resources.MergedDictionaries[0]);

                // Set new content in the Quda window
                if (PHSubWindows.QudaWindow != null)
                {
                    PHSubWindows.QudaWindow.Content = newCompactUI;                
                }
                else
                {
                    PHSubWindows.QudaWindow = newCompactUI;
                }



            });
        }
    }
}
