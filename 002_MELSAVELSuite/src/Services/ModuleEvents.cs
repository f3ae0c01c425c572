using MELSAVEL.Common.Enums;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI.Models;
using MELSAVEL.Common.SharedUI.Models.EventModels;
using MELSAVEL.Common.SharedUI.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace MELSAVEL.Suite.Services
{
    /// <summary>
    /// Passes the modules' socket events on to the warning counts their tiles show, and shows their
    /// notifications. A warning event carries its new count as JSON: {"count": 3}.
    /// </summary>
    public static class ModuleEvents
    {
        private static readonly HashSet<string> relayed = new HashSet<string>();

        /// <summary>
        /// Sets the count from each event named eventName. The event services start on every
        /// login, so an event is subscribed only once.
        /// </summary>
        public static void RelayCount(string eventName, Action<int> setCount) =>
            Subscribe(eventName, payload => setCount(JObject.Parse(payload).Value<int>("count")));

        /// <summary>
        /// A clickable pop-up for each module event the terminal's notification settings keep on,
        /// while the module runs; a click opens it (App.RestoreAppFromNotification) with the payload.
        /// </summary>
        public static void RegisterNotifications()
        {
            Notify("HaloPay.PaymentUpdate", AppNames.HaloPay, () => PHAppTiles.HaloPay != null && PHLocalSettings.RegistryLevel.HaloPayNotifications, "A payment request has a new status.", typeof(TransactionEventData));
            Notify("HaloText.Reply", AppNames.HaloText, () => PHAppTiles.HaloText != null && PHLocalSettings.RegistryLevel.HaloTextNotifications, "A customer has replied by SMS.", typeof(ContactModel));
            Notify("DocLink.HubMedSupportReply", AppNames.DocLink, () => PHAppTiles.DocLink != null && PHLocalSettings.RegistryLevel.DocLinkConsultNotifications, "HubMed Support has replied.", typeof(HubMedSupportEventData));
            Notify("DocLink.Appointment", AppNames.DocLink, () => PHAppTiles.DocLink != null && PHLocalSettings.RegistryLevel.DocLinkConsultNotifications, "A new consult or script request has arrived.");
            Notify("ZephyrClaims.ClaimUpdate", AppNames.ZephyrClaims, () => PHAppTiles.Zephyr != null && PHLocalSettings.RegistryLevel.ZephyrNotifications, "A claim has been updated.");
            Notify("MediDrop.DriverChat", AppNames.MediDrop, () => PHAppTiles.MediDrop != null && PHLocalSettings.RegistryLevel.MediDropNotifications, "A driver has sent a message.");
        }

        private static void Notify(string eventName, AppNames app, Func<bool> on, string message, Type data = null) =>
            Subscribe(eventName, payload =>
            {
                if (on())
                    NotificationPopupService.Show(app, app.ToString(), message, data == null || payload == null ? null : JsonConvert.DeserializeObject(payload, data));
            });

        private static void Subscribe(string eventName, Action<string> handle)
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
                    handle(payload);
                }
                catch (Exception ex)
                {
                    AppLogger.Error($"{eventName}: {ex.Message}");
                }
            };
        }
    }
}
