using System;
using System.Threading.Tasks;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Settings;
using SocketIOClient;

namespace MELSAVEL.Common.Services
{
    /// <summary>
    /// Socket.IO listener on the backend's address, signed in with the active account's access
    /// token. Reports connection changes, the chemist-settings and Evermed notifications, and every
    /// other event as (name, JSON payload).
    /// </summary>
    public static class WebsocketService
    {
        private static SocketIO socket;

        public static bool IsConnected => socket?.Connected == true;
        public static event EventHandler<bool> ConnectionStatusChanged;
        public static event EventHandler<bool> EventReceived_ChemistSettingsUpdate;
        public static event EventHandler EventReceived_EvermedNotification;
        public static event Action<string, string> EventReceived;   // every socket event: (event name, JSON payload), for the modules' event services

        /// <summary>Starts connecting (retrying in the background); connection changes arrive through ConnectionStatusChanged.</summary>
        public static Task StartSocketIOListenerAsync()
        {
            if (IsConnected) return Task.CompletedTask;
            var io = new SocketIO(PHLocalSettings.RegistryLevel.ApiBaseUrl, new SocketIOOptions
            {
                Auth = new { token = AccountContext.CurrentAccessToken },
                Reconnection = true
            });
            io.OnConnected += (s, e) => ConnectionStatusChanged?.Invoke(null, true);
            io.OnDisconnected += (s, reason) =>
            {
                AppLogger.Warning("Websocket disconnected: " + reason);
                ConnectionStatusChanged?.Invoke(null, false);
            };
            io.OnAny((name, response) =>
            {
                switch (name)
                {
                    case "ChemistSettingsUpdate": EventReceived_ChemistSettingsUpdate?.Invoke(null, true); break;
                    case "EvermedNotification": EventReceived_EvermedNotification?.Invoke(null, EventArgs.Empty); break;
                    default: EventReceived?.Invoke(name, response.Count > 0 ? response.GetValue(0).GetRawText() : null); break;
                }
            });
            socket = io;
            io.ConnectAsync().ContinueWith(t => AppLogger.Error("Failed to connect to Websocket Service: " + t.Exception.GetBaseException().Message), TaskContinuationOptions.OnlyOnFaulted);
            return Task.CompletedTask;
        }

        /// <summary>Reconnects for the active account (after a token refresh or a store switch).</summary>
        public static async Task RestartSocketIOListenerAsync()
        {
            var old = socket;
            socket = null;
            if (old != null)
            {
                try { await old.DisconnectAsync(); } catch (Exception ex) { AppLogger.Warning("Websocket disconnect: " + ex.Message); }
                old.Dispose();
            }
            await StartSocketIOListenerAsync();
        }
    }
}
