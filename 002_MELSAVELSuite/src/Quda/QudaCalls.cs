namespace Quda
{
    /// <summary>Quda's backend endpoints.</summary>
    internal static class QudaCalls
    {
        public const string Settings = "Quda/Settings";
        public const string Orders = "Quda/Orders";
        public const string SpeedScanSMS = "Quda/SpeedScanSMS";
    }
}
