namespace MELSAVEL.Common.Enums
{
    /// <summary>The chemist's HaloPay payment provider; None means HaloPay is not set up.</summary>
    public enum PaymentProvider { None, Stripe, Tyro }
}
