/*
 * Backs a log viewer window by reading either the system log or the error log from the logger's
 * directory into LogText. It reads the file again whenever ShowErrorLog changes, the log is
 * cleared or Refresh is invoked. The constructor wires the commands and does a first read, so
 * LogText already has content when the window binds to it. Opening and clearing go through
 * SystemLogging, and Close closes the window passed in.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.ViewModels.Base;
using MELSAVEL.Suite.Logging;

namespace MELSAVEL.Common.SharedUI.ViewModels.Logging
{
    /// <summary>
    /// Shows the system or error log that AppLogger writes (%LocalAppData%\Pharmacy Halo), read
    /// again on Refresh; opening and clearing go through SystemLogging.
    /// </summary>
    public class LogViewerViewModel : ViewModelBase
    {
        private readonly Window _window;
        private bool _showErrorLog;
        private string _logText;

        public LogViewerViewModel(Window window)
        {
            _window = window;
            RefreshCommand = new RelayCommand(Refresh);
            OpenFileCommand = new RelayCommand(() => { if (ShowErrorLog) SystemLogging.OpenErrorLogFile(); else SystemLogging.OpenSystemLogFile(); });
            // The log is read again after clearing, so the view shows the emptied log and not the
            // old text.
            ClearSystemLogCommand = new RelayCommand(() => { SystemLogging.ClearSystemLog(); Refresh(); });
            CloseCommand = new RelayCommand(() => _window.Close());
            Refresh();
        }

        /// <summary>False shows SystemLog.txt, true ErrorLog.txt.</summary>
        public bool ShowErrorLog
        {
            get => _showErrorLog;
            // SetProperty reports whether the value changed, so setting the same value again does
            // not reread the file.
            set { if (SetProperty(ref _showErrorLog, value)) Refresh(); }
        }

        public string LogText
        {
            get => _logText;
            private set => SetProperty(ref _logText, value);
        }

        public ICommand RefreshCommand { get; }
        public ICommand OpenFileCommand { get; }
        public ICommand ClearSystemLogCommand { get; }
        public ICommand CloseCommand { get; }

        private void Refresh()
        {
            string path = Path.Combine(AppLogger.LogDirectory, ShowErrorLog ? "ErrorLog.txt" : "SystemLog.txt");
            try
            {
                // Shared read, since the logger may be writing to the file.
                using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    LogText = reader.ReadToEnd();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // A missing, locked or unreadable file shows this message in place of the log; any
                // other exception type propagates to the caller.
                LogText = $"The log could not be read: {ex.Message}";
            }
        }
    }
}
