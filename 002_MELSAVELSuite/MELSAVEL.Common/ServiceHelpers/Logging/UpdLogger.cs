namespace MELSAVEL.Common.ServiceHelpers.Logging
{
    /// <summary>Start-up and update progress, written to the system log with an UPD tag.</summary>
    public static class UpdLogger
    {
        public static void Info(string message) => AppLogger.Info("UPD: " + message);
        public static void Warning(string message) => AppLogger.Warning("UPD: " + message);
    }
}
