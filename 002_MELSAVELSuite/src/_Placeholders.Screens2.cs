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
    public class frmAppSubscriptions : Window { public frmAppSubscriptions() { } }
    public class frmSubscriptionSelection : Window { public frmSubscriptionSelection(AppNames app, bool hadPreviousSub) { } }
}
