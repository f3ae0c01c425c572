using MELSAVEL.Common.Models.Stripe;

namespace MELSAVEL.Common.SharedUI.ViewModels
{
    /// <summary>A plan price of an app; unit_amount is in cents, priceDefaultValue in dollars.</summary>
    public class StripePriceViewModel
    {
        public string priceID { get; set; }
        public StripeSubscriptionInterval interval { get; set; }
        /// <summary>The price the plan buttons show: calculatedAmount (after any coupon) per interval.</summary>
        public string priceName => $"${calculatedAmount:0.00} / {interval}";
        public long unit_amount { get; set; }
        public decimal priceDefaultValue { get; set; }
        public decimal calculatedAmount { get; set; }
    }
}
