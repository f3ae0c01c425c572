using MELSAVEL.Common.ViewModels.Base;

namespace MELSAVEL.Common.SharedUI.ViewModels
{
    /// <summary>A staff row in lists; LRNRXID is set once the staff member is signed up to LRNRX.</summary>
    public class StaffViewModel : ViewModelBase
    {
        private bool _isSelected;

        public int? staffID { get; set; }
        public string staffName { get; set; }
        public string staffPhone { get; set; }
        public bool isSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
        public int? LRNRXID { get; set; }
    }
}
