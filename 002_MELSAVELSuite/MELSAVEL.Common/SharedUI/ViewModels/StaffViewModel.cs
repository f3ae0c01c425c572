namespace MELSAVEL.Common.SharedUI.ViewModels
{
    /// <summary>A staff row in lists; LRNRXID is set once the staff member is signed up to LRNRX.</summary>
    public class StaffViewModel
    {
        public int? staffID { get; set; }
        public string staffName { get; set; }
        public string staffPhone { get; set; }
        public bool isSelected { get; set; }
        public int? LRNRXID { get; set; }
    }
}
