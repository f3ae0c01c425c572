using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Settings;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MELSAVEL.Common.SharedUI.Services
{
    /// <summary>
    /// Messages between the hub and a web app in a PHWebDashboard, as JSON {type, payload}.
    /// The page sends "hub.ready"/"hub.getSession" (answered with "hub.session" and its pending
    /// events), "hub.getPendingEvents", "hub.refreshApps" and "hub.multiStoreSwitched". Pending events
    /// wait here, keyed by name, until the web app whose route prefixes the name asks for them.
    /// </summary>
    public class PHWebHostBridge
    {
        private static readonly Dictionary<string, object> pending = new Dictionary<string, object>();

        /// <summary>Set by RequestWebSessionReset; the next dashboard that starts clears the web session.</summary>
        internal static bool SessionResetPending { get; set; }

        public static Action AfterMultiStoreSwitch { get; set; }
        public static Action RefreshApps { get; set; }

        /// <summary>Posts JSON to the page; set by the dashboard that owns this bridge.</summary>
        internal Action<string> Post { get; set; }
        /// <summary>Event names for this web app start with it, e.g. "halotext.".</summary>
        internal string EventPrefix { get; set; }

        public static void SetPendingEvent(string name, object payload)
        {
            lock (pending) pending[name] = payload;
        }

        /// <summary>After a new sign-in, web apps must not reuse the previous account's session.</summary>
        public static void RequestWebSessionReset()
        {
            SessionResetPending = true;
        }

        public void PushEvent(string name, object payload)
        {
            string json = JsonConvert.SerializeObject(new { type = name, payload });
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess()) Post?.Invoke(json);
            else dispatcher.Invoke(() => Post?.Invoke(json));
        }

        internal void OnMessage(string json)
        {
            try
            {
                switch ((string)JObject.Parse(json)["type"])
                {
                    case "hub.ready":
                    case "hub.getSession":
                        PushEvent("hub.session", new
                        {
                            accessToken = AccountContext.CurrentAccessToken,
                            chemistName = AccountContext.CurrentChemistName,
                            apiBaseUrl = PHLocalSettings.RegistryLevel.ApiBaseUrl
                        });
                        FlushPending();
                        break;
                    case "hub.getPendingEvents":
                        FlushPending();
                        break;
                    case "hub.refreshApps":
                        RefreshApps?.Invoke();
                        break;
                    case "hub.multiStoreSwitched":
                        AfterMultiStoreSwitch?.Invoke();
                        break;
                }
            }
            catch (Exception ex)
            {
                AppLogger.Error($"Web app message '{json}' failed: {ex.Message}");
            }
        }

        private void FlushPending()
        {
            List<KeyValuePair<string, object>> mine;
            lock (pending)
            {
                mine = pending.Where(p => p.Key.StartsWith(EventPrefix, StringComparison.OrdinalIgnoreCase)).ToList();
                foreach (var p in mine) pending.Remove(p.Key);
            }
            foreach (var p in mine) PushEvent(p.Key, p.Value);
        }
    }
}
