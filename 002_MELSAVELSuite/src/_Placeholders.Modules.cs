// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MELSAVEL.Common.SharedUI.ViewModels.ChemLink
{
    public class ChemLinkChatViewModel { public ChemLinkChatViewModel() { } public void Initialise() { throw null; } }
}

namespace MELSAVEL.Common.SharedUI.Views.ChemLink
{
    public class ChemLinkDashboard : UserControl { public ChemLinkDashboard() { } }
}

namespace Quda.Properties
{
internal static class _NamespaceAnchor { }
}

namespace Webbit
{
    public class App { }
    public static class AutofacInitializer { public static void Initialize(global::Autofac.ContainerBuilder builder) { throw null; } }
    public class Dashboard : UserControl { public Dashboard() { } }
    public class WebbitLiteDashboard : UserControl { public WebbitLiteDashboard() { } }
    public class WebbitLiteDashboardViewModel
    {
        public event EventHandler<MELSAVEL.Common.Enums.LoadingProcess> LoadingStepChanged;
        public void Initialise() { throw null; }
        public void Dispose() { throw null; }
    }
}

namespace Webbit.ViewModels.Dashboard
{
    public class DashboardViewModel
    {
        public event EventHandler<MELSAVEL.Common.Enums.LoadingProcess> LoadingStepChanged;
        public void Initialise() { throw null; }
        public void RefreshWebbitSettings() { throw null; }
        public void RefreshDAANotification() { throw null; }
    }
}

namespace ZephyrClaims
{
    public class Dashboard : UserControl { public Dashboard() { } }
    public class DashboardViewModel
    {
        public event EventHandler<MELSAVEL.Common.Enums.LoadingProcess> LoadingStepChanged;
        public void Initialise() { throw null; }
        public void Dispose() { throw null; }
    }
}

namespace ZephyrClaims.Services
{
public static class ZephyrEventService { public static void Start() { throw null; } }
}

namespace MediDrop
{
    public class MediDropSettings { public static MediDropSettings Current { get; } public event EventHandler<int> DriverChatWarningUpdated; }
}

namespace MediDrop.Services
{
public static class MediDropEventService { public static void Start() { throw null; } }
}

namespace MediDrop.Pages
{
internal static class _NamespaceAnchor { }
}
