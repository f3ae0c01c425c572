// Part of the backend stand-in: the Socket.IO endpoint (/socket.io/) that the hub's WebsocketService
// (SocketIOClient 3.0.6) listens on. Engine.IO 4 long-polling only (the handshake offers no upgrade):
// handshake, the "40" connect whose auth token names the chemist, pings, and the events queued for
// that chemist's connections ("42[name, payload]").
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CylaNexBackend
{
    public partial class BackendServer
    {
        private const int PingInterval = 25000;
        private readonly Dictionary<string, SocketSession> sessions = new Dictionary<string, SocketSession>();

        private class SocketSession
        {
            public ChemistRecord Chemist;   // set by the connect packet
            public readonly BlockingCollection<string> Packets = new BlockingCollection<string>();
        }

        /// <summary>Test hook: sends the event with its JSON payload to the chemist's connected hubs, as the real backend does.</summary>
        public void Push(string userName, string eventName, string json) { lock (gate) Push(Find(userName), eventName, JToken.Parse(json)); }

        private void Push(ChemistRecord chemist, string eventName, JToken payload = null)
        {
            var packet = "42" + (payload == null ? new JArray(eventName) : new JArray(eventName, payload)).ToString(Formatting.None);
            foreach (var session in sessions.Values.Where(s => chemist != null && s.Chemist == chemist)) session.Packets.Add(packet);
        }

        private static Reply Text(string text) => new Reply { ContentType = "text/plain; charset=UTF-8", Bytes = Encoding.UTF8.GetBytes(text) };

        /// <summary>One Engine.IO polling request: no sid is the handshake, a POST carries the client's packets, a GET waits for ours.</summary>
        private Reply Socket(string method, string sid, string text)
        {
            SocketSession session;
            lock (gate)
            {
                if (sid == null)
                {
                    sessions[sid = Guid.NewGuid().ToString("N")] = new SocketSession();
                    return Text("0" + JsonConvert.SerializeObject(new { sid, upgrades = new string[0], pingInterval = PingInterval, pingTimeout = 20000, maxPayload = 1000000 }));
                }
                if (!sessions.TryGetValue(sid, out session)) return Code(400);
                if (method == "POST")
                {
                    foreach (var packet in text.Split('\u001e'))
                    {
                        if (packet.StartsWith("40"))
                        {
                            accessTokens.TryGetValue((string)JObject.Parse(packet.Length > 2 ? packet.Substring(2) : "{}")["token"] ?? "", out session.Chemist);
                            session.Packets.Add(session.Chemist == null ? "44{\"message\":\"Unauthorized\"}" : "40" + JsonConvert.SerializeObject(new { sid }));
                        }
                        else if (packet == "41" || packet == "1") sessions.Remove(sid);   // disconnect, close
                    }
                    return Text("ok");
                }
            }
            // A long poll: what is queued, or a ping once the interval has passed.
            var packets = new List<string>();
            if (session.Packets.TryTake(out var first, PingInterval))
            {
                packets.Add(first);
                while (session.Packets.TryTake(out var next)) packets.Add(next);
            }
            else packets.Add("2");
            return Text(string.Join("\u001e", packets));
        }
    }
}
