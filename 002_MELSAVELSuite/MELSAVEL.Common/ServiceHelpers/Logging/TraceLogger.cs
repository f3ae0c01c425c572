/*
 * Adapts Microsoft.Extensions.Logging calls to AppLogger. Error and Critical go to both log files
 * and Warning goes to the system log. Trace, Debug and Information become Info lines, which are
 * written only while EnableLogging is on.
 */
using MELSAVEL.Common.ServiceHelpers.Logging;
using Microsoft.Extensions.Logging;
using System;

namespace MELSAVEL.Common
{
    /// <summary>An ILogger (registered in the container) that writes to the hub's log through AppLogger.</summary>
    public class TraceLogger : ILogger
    {
        public IDisposable BeginScope<TState>(TState state) where TState : notnull => null;

        public bool IsEnabled(LogLevel logLevel) => logLevel != LogLevel.None;

        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel)) return;
            // The whole exception, with its stack trace, is added after the formatted text.
            var message = formatter(state, exception) + (exception == null ? "" : " " + exception);
            if (logLevel >= LogLevel.Error) AppLogger.Error(message);
            else if (logLevel == LogLevel.Warning) AppLogger.Warning(message);
            else AppLogger.Info(message);
        }
    }
}
