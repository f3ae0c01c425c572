namespace MELSAVEL.Common.SharedUI.ViewModels
{
    /// <summary>A pharmacy customer as the backend keeps it (linked to its dispense record).</summary>
    public class CustomerViewModel
    {
        public int? CustomerID { get; set; }
        public int? DispenseCustomerID { get; set; }
        public string Phone { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MedicareCardNo { get; set; }
        public string MedicareReference { get; set; }
    }
}
