/*
 * Plain data holder for the sign-up form. createStripeCus sends only the name, email, billing
 * email and phone, and stripeCusID can hold the customer ID that call returns.
 */
namespace MELSAVEL.Common.SharedUI.ViewModels
{
    /// <summary>The pharmacy entered on the sign-up form.</summary>
    public class ChemistViewModel
    {
        public string userName { get; set; }
        public string chemistName { get; set; }
        public string StaffName { get; set; }
        public string address { get; set; }
        public string suburb { get; set; }
        public string postcode { get; set; }
        public string state { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        public string billingEmail { get; set; }
        public string stripeCusID { get; set; }
    }
}
