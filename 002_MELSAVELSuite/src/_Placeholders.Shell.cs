// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.
using System;
using System.Windows;

namespace MELSAVEL.Suite
{
    using MELSAVEL.Common.Enums.DocLink_Enums;
    public class frmTerminalSettings : Window { public frmTerminalSettings(bool initialSetup = false, TerminalSettingsTab startupTab = TerminalSettingsTab.None) { } }
    public class frmValidateEmail : Window { public frmValidateEmail() { } public bool verified { get; } }
}



namespace MELSAVEL.Suite.Logging.LoggingViewModel
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.SharedUI.ViewModels.Logging
{
    public class LogViewerViewModel { public LogViewerViewModel(Window window) { } }
}

namespace MELSAVEL.Common.SharedUI.Views.Logging
{
    public class LogViewer : Window { public LogViewer() { } }
}
