using MELSAVEL.Common.SharedUI;

namespace MELSAVEL.Suite
{
    /// <summary>The hub's name for the one shared mapper.</summary>
    public static class SuiteAutoMapper
    {
        public static T Map<T>(object source) => SharedUIAutoMapper.Map<T>(source);
    }
}
