namespace MELSAVEL.Common.Enums
{
    /// <summary>The section the Cherub assistant is opened from.</summary>
    public enum CherubSection { PHMain }
}
