/*
 * A special order as the backend stores it. OrderMasterViewModel loads one by ScriptNumber and
 * posts it back, and SpeedScanViewModel builds one from a scanned script.
 */
using System;

namespace Quda.Models
{
    /// <summary>A Quda special order, as the backend keeps it.</summary>
    public class Order
    {
        public int OrderID { get; set; }
        public string ScriptNumber { get; set; }
        public int? DispenseCustomerID { get; set; }
        public string CustomerName { get; set; }
        public string ItemName { get; set; }
        public decimal Price { get; set; }
        public string Status { get; set; }
        public DateTime OrderDate { get; set; }
    }
}
