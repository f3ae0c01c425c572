namespace MELSAVEL.Common.Model
{
    /// <summary>Answer of the terminal licence check; any status but Success refuses.</summary>
    public class AppResponse
    {
        public ResponseStatusEnum status { get; set; }
        public string message { get; set; }
    }

    public enum ResponseStatusEnum
    {
        Failure,
        Success
    }
}
