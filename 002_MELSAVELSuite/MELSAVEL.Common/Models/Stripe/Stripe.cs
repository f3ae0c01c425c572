/*
 * Plain holders for subscription, plan, coupon and customer records, where a subscription nests
 * its plan. Every field is a settable property, so a JSON reader can fill it.
 */
namespace MELSAVEL.Common.Models.Stripe
{
    // Billing data as the backend passes it on from Stripe.
    public class StripeSubscription
    {
        public string id { get; set; }
        public StripePlan plan { get; set; }
        public bool PHActiveStatus { get; set; }
    }

    public class StripePlan
    {
        public string id { get; set; }
        public string product { get; set; }
    }

    public class StripeCoupon
    {
        public string id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Nullable so that a coupon without a percentage reads as null rather than 0.
        /// </summary>
        public double? percent_off { get; set; }
    }

    public class StripeCustomer
    {
        public string id { get; set; }
        public string email { get; set; }
    }

    public enum StripeSubscriptionInterval
    {
        month,
        year
    }
}
