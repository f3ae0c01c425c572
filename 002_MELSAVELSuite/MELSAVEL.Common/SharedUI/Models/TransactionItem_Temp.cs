namespace MELSAVEL.Common.SharedUI.Models
{
    /// <summary>One line of a payment request.</summary>
    public class TransactionItem_Temp
    {
        public string name { get; set; }
        public decimal price { get; set; }
        public int quantity { get; set; }
    }
}
