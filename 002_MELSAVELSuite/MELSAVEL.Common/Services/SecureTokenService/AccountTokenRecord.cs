using System;

namespace MELSAVEL.Common.Services.SecureTokenService
{
    /// <summary>One chemist account stored on this computer for this Windows user.</summary>
    public class AccountTokenRecord
    {
        public string AccountKey { get; internal set; }
        public string ChemistName { get; internal set; }
        public DateTime LastUpdatedUtc { get; internal set; }
        internal string RefreshToken { get; set; }
    }
}
