/*
 * Loads the WPF theme dictionary named by the registry Theme setting. It uses Default when the
 * setting is empty or "None", or when loading the named file throws. The dictionary is created
 * through the dispatcher and then replaces the first merged dictionary of the application
 * resources. When the secondary sub-window exists, it also replaces that window's theme
 * dictionaries. Every resource change runs on the UI thread, directly or through
 * Dispatcher.Invoke.
 */
using MELSAVEL.Common.Interfaces;
using MELSAVEL.Common.Settings;
using System;
using System.Linq;
using System.Windows;

namespace MELSAVEL.Suite.HelperClasses
{
    public class ThemeLoader : IThemeLoader
    {
        public void LoadTheme()
        {
            // 1. Determine the theme to load
            var whichTheme = PHLocalSettings.RegistryLevel.Theme.ToString();
            // The comparison is case-sensitive, so only the exact text "None" triggers the
            // fallback.
            if (string.IsNullOrEmpty(whichTheme) || whichTheme == "None")
                whichTheme = "Default"; // fallback

            string themePath = $"pack://application:,,,/PH.Common.SharedUI;component/Styles/Themes/{whichTheme}.xaml";

            // 2. Create the new ResourceDictionary, on the UI thread that will use it
            ResourceDictionary newTheme = null;
            try
            {
                // Setting Source loads the XAML at once, so a missing or invalid theme file throws
                // here and the catch retries with Default. If Default also fails, that exception
                // leaves LoadTheme.
                newTheme = Application.Current.Dispatcher.Invoke(() => new ResourceDictionary
                {
                    Source = new Uri(themePath, UriKind.Absolute)
                });
            }
            catch (Exception)
            {
                string defaultPath = $"pack://application:,,,/PH.Common.SharedUI;component/Styles/Themes/Default.xaml";
                newTheme = Application.Current.Dispatcher.Invoke(() => new ResourceDictionary
                {
                    Source = new Uri(defaultPath, UriKind.Absolute)
                });
            }

            // CheckAccess avoids a dispatcher round trip when already on the UI thread.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                ReplaceMergedDictionary(newTheme);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() => ReplaceMergedDictionary(newTheme));
            }
            // 5. Apply to Calnetec windows too
            if (PHSubWindows.CalnetecWindow != null)
            {
                // The theme added by the last call is replaced, not kept beside the new one.
                if (Application.Current.Dispatcher.CheckAccess())
                {
                    ReplaceWindowTheme(newTheme);
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() =>
                        ReplaceWindowTheme(newTheme));
                }
            }
        }

        private void ReplaceWindowTheme(ResourceDictionary newTheme)
        {
            var dictionaries = PHSubWindows.CalnetecWindow.Resources.MergedDictionaries;
            // ToList takes a snapshot first, because removing items from the collection while
            // enumerating it would throw. Any dictionary whose source path contains the themes
            // folder counts as a theme.
            foreach (var oldTheme in dictionaries.Where(d => d.Source?.OriginalString.Contains("/Styles/Themes/") == true).ToList())
                dictionaries.Remove(oldTheme);
            dictionaries.Add(newTheme);
        }

        private void ReplaceMergedDictionary(ResourceDictionary newTheme)
        {
            // Index 0 is treated as the theme slot: whatever sits there is overwritten, and later
            // dictionaries are kept.
            if (Application.Current.Resources.MergedDictionaries.Count > 0)
                Application.Current.Resources.MergedDictionaries[0] = newTheme;
            else
            {
                // Only reached when the collection is empty, so the theme ends up as its sole
                // entry.
                Application.Current.Resources.MergedDictionaries.Clear();
                Application.Current.Resources.MergedDictionaries.Add(newTheme);
            }
        }
    }
}
