using System.Collections.Generic;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Models.Stripe;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.SharedUI.ViewModels;
using RestSharp;

namespace MELSAVEL.Common.SharedUI.HelperClasses
{
    /// <summary>Billing (Stripe) through the backend, for the active chemist.</summary>
    public static class stripe
    {
        /// <summary>Opens the chemist's billing portal (payment methods, invoices).</summary>
        public static void openBillingURL() => URLOpener.Open(ApiService.Select<string>(Method.Get, Stripe_PHCommon.GetBillingURL));

        /// <summary>The portal address where a first payment method is added.</summary>
        public static string getInitialStripeURL() => ApiService.Select<string>(Method.Get, Stripe_PHCommon.GetInitialURL);

        /// <summary>The coupon of that name, or null when there is none.</summary>
        public static StripeCoupon checkCouponExists(string couponName) => ApiService.Select<StripeCoupon>(Method.Get, Stripe_PHCommon.GetCoupon, couponName);

        /// <summary>Whether the chemist has a default payment method.</summary>
        public static bool checkPaymentMethod() => ApiService.Select<bool>(Method.Get, Stripe_PHCommon.HasPaymentMethod);

        /// <summary>The app's plan prices (calculatedAmount starts at the full price in dollars).</summary>
        public static List<StripePriceViewModel> getProductPrices(int appId)
        {
            var prices = ApiService.Select<List<StripePriceViewModel>>(Method.Get, Stripe_PHCommon.GetPrices, appId.ToString()) ?? new List<StripePriceViewModel>();
            prices.ForEach(p => p.calculatedAmount = p.unit_amount / 100m);
            return prices;
        }

        public static bool CreateSubscription(string priceID, StripeCoupon coupon, bool isTrial) =>
            ApiService.Update(Stripe_PHCommon.CreateSubscription, new { priceID, couponID = coupon?.id, isTrial }).result;

        /// <summary>Subscribes the chemist to the dedicated SMS number plan.</summary>
        public static bool CreateSMSSubscription() => ApiService.Update(Stripe_PHCommon.CreateSMSSubscription, new { }).result;

        /// <summary>Creates the billing customer for a new pharmacy; its ID, or null when refused.</summary>
        public static string createStripeCus(ChemistViewModel chemist) =>
            ApiService.Select<StripeCustomer>(Method.Post, Stripe_PHCommon.CreateCustomer, "", new { chemist.chemistName, chemist.email, chemist.billingEmail, chemist.phone })?.id;
    }
}
