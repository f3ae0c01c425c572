using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Services;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace MELSAVEL.Suite.Services
{
    /// <summary>
    /// Passes the modules' socket events on to the warning counts their tiles show. A warning
    /// event carries its new count as JSON: {"count": 3}.
    /// </summary>
    public static class ModuleEvents
    {
        private static readonly HashSet<string> relayed = new HashSet<string>();

        /// <summary>
        /// Sets the count from each event named eventName. The event services start on every
        /// login, so an event is subscribed only once.
        /// </summary>
        public static void RelayCount(string eventName, Action<int> setCount)
        {
            lock (relayed)
                if (!relayed.Add(eventName))
                    return;

            WebsocketService.EventReceived += (name, payload) =>
            {
                if (name != eventName)
                    return;
                try
                {
                    setCount(JObject.Parse(payload).Value<int>("count"));
                }
                catch (Exception ex)
                {
                    AppLogger.Error($"{eventName}: {ex.Message}");
                }
            };
        }
    }
}
