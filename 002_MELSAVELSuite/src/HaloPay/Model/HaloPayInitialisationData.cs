/*
 * Holds a new payment request's starting data; NewRequestViewModel sums its items' price times
 * quantity for the amount and sends the rest with the request.
 */
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.SharedUI.Models;
using MELSAVEL.Common.SharedUI.ViewModels;
using System.Collections.Generic;

namespace HaloPay.Model
{
    /// <summary>What a new payment request starts with.</summary>
    public class HaloPayInitialisationData
    {
        public List<TransactionItem_Temp> Items { get; set; }
        public string PaymentDescription { get; set; }
        public string InternalReference { get; set; }
        public CustomerViewModel Customer { get; set; }
        public AppNames AppName { get; set; }
    }
}
