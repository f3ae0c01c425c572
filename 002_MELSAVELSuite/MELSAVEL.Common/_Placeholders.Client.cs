// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace MELSAVEL.Common.SharedUI.Events
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.SharedUI.Extensions
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.SharedUI.Models.Reputation
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.SharedUI.Services.PopMessages
{
internal static class _NamespaceAnchor { }
}
