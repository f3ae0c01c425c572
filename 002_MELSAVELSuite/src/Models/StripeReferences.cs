/*
 * Holds Stripe identifiers as plain strings, one property for each product or plan, with no logic.
 */
namespace MELSAVEL.Suite.Models
{
    public class StripeReferences
    {
        public string QudaProductID { get; set; }
        public string WebbitProductID { get; set; }
        public string MediDropProductID { get; set; }

        public string HaloPayProductID { get; set; }

        public string HaloPayMonthlyID { get; set; }

        public string DedicatedSMSProductID { get; set; }
    }
}
