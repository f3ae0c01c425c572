using System;

namespace HaloPay
{
    /// <summary>
    /// HaloPay's figures, shared by every window: status holds the counts the tile shows, current
    /// the chemist's HaloPay settings.
    /// </summary>
    public class HaloPaySettings
    {
        private int toReconcile;

        public static HaloPaySettings status { get; } = new HaloPaySettings();
        public static HaloPaySettings current { get; set; } = new HaloPaySettings();

        public event EventHandler<int> ToReconcileUpdated;

        /// <summary>Payments waiting to be reconciled; setting it tells the subscribers.</summary>
        public int ToReconcile
        {
            get => toReconcile;
            set
            {
                toReconcile = value;
                ToReconcileUpdated?.Invoke(this, value);
            }
        }

        /// <summary>The name customers see on a payment request.</summary>
        public string MerchantName { get; set; }
    }
}
