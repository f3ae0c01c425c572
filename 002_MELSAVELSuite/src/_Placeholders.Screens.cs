// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MELSAVEL.Suite
{
    using MELSAVEL.Common.Enums;
    using MELSAVEL.Common.Enums.DocLink_Enums;
    using MELSAVEL.Common.SharedUI.ViewModels;
}

namespace MELSAVEL.Suite.Controls.LRNRX
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Suite.Controls.LRNRX.UI
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.SharedUI
{
    using MELSAVEL.Common.Enums;
    using MELSAVEL.Common.Models;
    using MELSAVEL.Common.SharedUI.ViewModels;
    public class frmDAASettings : Window { public frmDAASettings() { } }
    public class CustomerUtilities : Window { public CustomerUtilities() { } }
    public class CustomerMultiSearch : Window
    {
        public CustomerMultiSearch(string searchText, bool a, CustomerMultiSearchType type, bool b, AppNames app) { }
        public CustomerViewModel SelectedCustomer { get; }
    }
    public class PHBrowser : Window { public PHBrowser(string url, bool flag) { } }
    public class AddressValidation : Window
    {
        public AddressValidation(string chemistName) { }
        public GoogleAddressData GoogleAddressData { get; }
    }
    public class GoogleAddressData   // type name free
    {
        public double Latitude { get; }
        public double Longitude { get; }
        public string PlaceID { get; }
        public string ValidatedFullAddress { get; }
    }
}

namespace MELSAVEL.Common.SharedUI.Views.Integration
{
    public class frmExternalIntegrators : Window { public frmExternalIntegrators() { } }
}
