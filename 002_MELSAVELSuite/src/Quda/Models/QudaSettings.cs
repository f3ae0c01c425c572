namespace Quda.Models
{
    /// <summary>The chemist's Quda settings, loaded by the dashboard at login.</summary>
    public class QudaSettings
    {
        public static QudaSettings Current { get; set; } = new QudaSettings();

        /// <summary>SMS sent when a scanned script is ready: {0} first name, {1} item.</summary>
        public string ReadySMSText { get; set; }
    }
}
