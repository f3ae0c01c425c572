namespace MELSAVEL.Common.SharedUI.HelperClasses
{
    public static class MappingExtensions
    {
        /// <summary>Maps the object to a new T through the shared mapper.</summary>
        public static T Map<T>(this object source) => SharedUIAutoMapper.Map<T>(source);
    }
}
