// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace MELSAVEL.Common.Algorithms
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.Constants
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.Function.EmailHelper
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.Helpers
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.PHCommon
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.PHWindowService
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.UserControls
{
internal static class _NamespaceAnchor { }
}
