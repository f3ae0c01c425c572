/*
 * Plain data record for one claim as the ZephyrClaims claims call delivers it; it has no behaviour
 * of its own.
 */
using System;

namespace ZephyrClaims.Models
{
    /// <summary>A workers' compensation or MVIT claim.</summary>
    public class Claim
    {
        public int ClaimID { get; set; }
        public string PatientName { get; set; }
        public string Insurer { get; set; }
        public decimal Amount { get; set; }
        public string Status { get; set; }
        public DateTime Date { get; set; }
    }
}
