/*
 * One payment request as the backend returns it; HaloPayService.OpenStatus fetches one by its ID
 * and shows it in a read-only grid.
 */
using System;

namespace HaloPay.Model
{
    /// <summary>A HaloPay payment request and its state.</summary>
    public class Transaction
    {
        public int TransactionID { get; set; }
        public string CustomerName { get; set; }
        public string Description { get; set; }
        public decimal Amount { get; set; }
        public string Status { get; set; }
        public DateTime Date { get; set; }
    }
}
