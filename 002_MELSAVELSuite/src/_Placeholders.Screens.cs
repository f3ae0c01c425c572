// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MELSAVEL.Suite.Controls.LRNRX
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Suite.Controls.LRNRX.UI
{
internal static class _NamespaceAnchor { }
}

