namespace MELSAVEL.Common.Enums.LRNRX
{
    /// <summary>An item of a learning module.</summary>
    public enum ModuleItemType { Lesson, Quiz }
}
