namespace MELSAVEL.Common.Models.PHAPI
{
    /// <summary>Answer of the sign-up and password calls; TAC is the new chemist's terminal activation code.</summary>
    public class PHAPIResponse
    {
        public bool Result { get; set; }
        public string TAC { get; set; }
        public string Message { get; set; }
    }
}
