/*
 * Carries a single referral code as a plain settable string.
 */
namespace MELSAVEL.Suite.Models
{
    public class ReferralCodeData
    {
        public string ReferralCode { get; set; }
    }


}
