using System;
using MELSAVEL.Common.ServiceHelpers.Logging;

namespace MELSAVEL.Common.SharedUI.Models.Loading
{
    /// <summary>
    /// Progress text of the running spinner (SpinnerHelper sets Target while it shows).
    /// </summary>
    public static class ProgressReporter
    {
        public static Action<string> Target { get; set; }

        public static void Report(string message)
        {
            AppLogger.Info(message);
            Target?.Invoke(message);
        }
    }
}
