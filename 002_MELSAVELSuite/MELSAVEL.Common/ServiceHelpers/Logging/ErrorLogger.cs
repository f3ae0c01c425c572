namespace MELSAVEL.Common.ServiceHelpers.Logging
{
    public enum LogType { API }
    public enum LoggerLevel { Info, Warning, Error }

    /// <summary>Logs a message tagged with its source, at the given level, through AppLogger.</summary>
    public static class ErrorLogger
    {
        public static void Log(LogType type, LoggerLevel level, string message)
        {
            var text = $"[{type}] {message}";
            switch (level)
            {
                case LoggerLevel.Info: AppLogger.Info(text); break;
                case LoggerLevel.Warning: AppLogger.Warning(text); break;
                default: AppLogger.Error(text); break;
            }
        }
    }
}
