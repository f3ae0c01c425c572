/*
 * Holds a tile's display data and view factory, fixed in the constructor, plus a warning count
 * that drives a badge. OnEventReceived_UpdateWarning matches the (object, int) handler shape, so
 * it can be subscribed directly to an event that reports counts.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.ViewModels.Base;

namespace MELSAVEL.Common.SharedUI.ViewModels
{
    /// <summary>
    /// One app tile of the main window: captions, icon, the factory of the app's view and a warning
    /// badge kept current by the app's warning events.
    /// </summary>
    public class ApplicationTileViewModel : ViewModelBase
    {
        private int _warningCount;

        public ApplicationTileViewModel(AppNames appName, string title, string subtitle, string iconPath, Func<UserControl> appWindowHandle, int warningCount = 0, string subtitle2 = null)
        {
            AppName = appName;
            Title = title;
            Subtitle = subtitle;
            Subtitle2 = subtitle2;
            IconPath = iconPath;
            AppWindowHandle = appWindowHandle;
            _warningCount = warningCount;
        }

        public AppNames AppName { get; }
        public string Title { get; }
        public string Subtitle { get; }
        public string Subtitle2 { get; }
        public string IconPath { get; }
        /// <summary>
        /// Stored as a factory rather than a view, so a view exists only once something calls it.
        /// </summary>
        public Func<UserControl> AppWindowHandle { get; }
        public ICommand LaunchCommand { get; set; }

        public int WarningCount
        {
            get => _warningCount;
            // Vis_Warning has no setter, so its change is raised by hand, and only when
            // SetProperty reports a change. Going from 0 to 3 shows the badge, while setting 3
            // again raises nothing.
            set { if (SetProperty(ref _warningCount, value)) RaisePropertyChanged(nameof(Vis_Warning)); }
        }

        public Visibility Vis_Warning => WarningCount > 0 ? Visibility.Visible : Visibility.Collapsed;

        public void OnEventReceived_UpdateWarning(object sender, int count)
        {
            WarningCount = count;
        }
    }
}
