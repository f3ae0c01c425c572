using System.Windows;

namespace MELSAVEL.Common.SharedUI.Views.Logging
{
    /// <summary>Opened from the tray, which sets a LogViewerViewModel as its DataContext.</summary>
    public partial class LogViewer : Window
    {
        public LogViewer()
        {
            InitializeComponent();
        }
    }
}
