namespace MELSAVEL.Common.Models
{
    /// <summary>A staff member of the chemist; staffCode is sent only when saving one.</summary>
    public class Staff
    {
        public int? staffID { get; set; }
        public string staffName { get; set; }
        public string staffPhone { get; set; }
        public string referralCode { get; set; }
        public bool active { get; set; } = true;
        public int? LRNRXID { get; set; }
        public string staffCode { get; set; }
    }
}
