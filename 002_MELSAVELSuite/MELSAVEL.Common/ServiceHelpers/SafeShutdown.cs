using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Services;
using System;

namespace MELSAVEL.Common.ServiceHelpers
{
    public static class SafeShutdown
    {
        /// <summary>
        /// Ends the process at once (nothing after the call runs, so no boot goes on after a refused
        /// sign-in), after logging it and dropping the session's access token.
        /// </summary>
        public static void Execute()
        {
            AppLogger.Info("Shutting down.");
            AccountContext.CurrentAccessToken = null;
            Environment.Exit(0);
        }
    }
}
