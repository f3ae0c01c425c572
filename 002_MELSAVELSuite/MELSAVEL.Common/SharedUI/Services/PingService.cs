/*
 * Every request goes through Send, which PUTs the body, logs a refusal as a warning and returns
 * whether the call was accepted. DedicatedNumberCancel and RequestAppInfo discard that result, so
 * their callers learn of a refusal only through the log.
 */
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Models.Requests;
using MELSAVEL.Common.ServiceHelpers.Logging;

namespace MELSAVEL.Common.SharedUI.Services
{
    /// <summary>Requests to the support team, sent through the backend.</summary>
    public static class PingService
    {
        public static bool RequestReviewLink(int? staffID) => Send(PingCalls.RequestReviewLink, new { staffID });

        /// <summary>Cancels the dedicated SMS number and its subscription.</summary>
        public static void DedicatedNumberCancel(int? staffID) => Send(PingCalls.DedicatedNumberCancel, new { staffID });

        public static void RequestAppInfo(AppInfoRequest request) => Send(PingCalls.RequestAppInfo, request);

        public static bool HaloPaySetup(HaloPaySetupRequest request) => Send(PingCalls.HaloPaySetup, request);

        private static bool Send(string endpoint, object body)
        {
            var result = ApiService.Update(endpoint, body);
            // The message is the backend's, or the HTTP error or status when the call itself
            // failed.
            if (!result.result) AppLogger.Warning($"{endpoint} refused: {result.message}");
            return result.result;
        }
    }
}
