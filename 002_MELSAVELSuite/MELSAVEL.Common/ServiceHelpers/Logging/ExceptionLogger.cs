using System;

namespace MELSAVEL.Common.ServiceHelpers.Logging
{
    public static class ExceptionLogger
    {
        /// <summary>Shows a message to the user; set by the hub at start-up (this library has no UI).</summary>
        public static Action<string> Display { get; set; }

        /// <summary>Writes the exception to the error log and shows its message to the user.</summary>
        public static void LogAndDisplay(Exception ex)
        {
            AppLogger.Error(ex.ToString());
            Display?.Invoke("An error occurred: " + ex.Message);
        }
    }
}
