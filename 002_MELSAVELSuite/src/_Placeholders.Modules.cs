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

namespace HaloText
{
    public class Dashboard : UserControl { public Dashboard() { } }
    public class DashboardViewModel
    {
        public event EventHandler<MELSAVEL.Common.Enums.LoadingProcess> LoadingStepChanged;
        public void Initialise() { throw null; }
        public void Dispose() { throw null; }
    }
}

namespace HaloText.Services
{
    public static class SettingsService { public static void Refresh() { throw null; } }
    public static class HaloTextEventService { public static void Start() { throw null; } }
    public static class ConversationService
    {
        public static Func<Window, MELSAVEL.Common.SharedUI.ViewModels.CustomerViewModel, bool> OpenInWeb { get; set; }
        public static void OpenMessageDesk(Window owner) { throw null; }
    }
}

namespace HaloText.Model.DedicatedNumber
{
public class DedicatedNumber { public string PhoneNumber { get; } }
}

namespace HaloPay
{
    public class Dashboard : UserControl { public Dashboard() { } }
    public class DashboardViewModel
    {
        public event EventHandler<MELSAVEL.Common.Enums.LoadingProcess> LoadingStepChanged;
        public void Initialise() { throw null; }
        public void Dispose() { throw null; }
    }
    public class HaloTextSettings { public static HaloTextSettings current { get; } public int SMSWarning { get; } public event EventHandler<int> SMSWarningUpdated; }
    public class HaloPaySettings { public static HaloPaySettings status { get; } public int ToReconcile { get; } public event EventHandler<int> ToReconcileUpdated; }
    public class NewRequest : Window { public NewRequest() { } }
}

namespace HaloPay.Model
{
    public class HaloPayInitialisationData
    {
        public List<MELSAVEL.Common.SharedUI.Models.TransactionItem_Temp> Items { get; set; }
        public string PaymentDescription { get; set; }
        public string InternalReference { get; set; }
        public MELSAVEL.Common.SharedUI.ViewModels.CustomerViewModel Customer { get; set; }
        public MELSAVEL.Common.Enums.AppNames AppName { get; set; }
    }
}

namespace HaloPay.ViewModels
{
    public class NewRequestViewModel { public NewRequestViewModel(Window window, HaloPay.Model.HaloPayInitialisationData data, MELSAVEL.Common.Models.Staff staff) { } }
}

namespace HaloPay.Services
{
    public static class SettingsService { public static void RefreshStatus() { throw null; } public static void RefreshSettings() { throw null; } }
    public static class HaloPayEventService { public static void Start() { throw null; } }
    public static class HaloPayService { public static void OpenStatus(int transactionID) { throw null; } }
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
