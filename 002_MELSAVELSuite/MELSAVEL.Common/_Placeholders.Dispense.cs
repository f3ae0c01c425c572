// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.
namespace MELSAVEL.Common.Integration
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.Models.Integration
{
internal static class _NamespaceAnchor { }
}
