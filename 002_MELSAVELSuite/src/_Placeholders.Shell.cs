// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.

namespace MELSAVEL.Suite.Logging.LoggingViewModel
{
internal static class _NamespaceAnchor { }
}
