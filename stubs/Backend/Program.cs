// Stand-in for the CylaNex Hub's backend server (the REST API behind MELSAVEL.Common's ApiService /
// CylaNexAPI). Serves only the endpoints the hub's client calls, keeping chemists, accounts, tokens,
// staff, profile, customers (with the dispense records' names and phones the hub sends), dispense settings and documents in memory. Sign-in is plain; billing answers unpaid
// (no payment method and no subscription unless a test sets them through SetPaymentMethod); the
// terminal-licence endpoint always refuses. The modules' writes go into the lists their dashboards read; any other GET path answers what was POSTed/PUT to it.
// The review link it hands out (<base>phlink/<user>) redirects to the review page of the place ID stored by then (404 until one is).
// Socket.IO (SocketIO.cs): the hub's listener connects with its access token; a change to a chemist's settings
// (profile, subscription, dedicated number) pushes ChemistSettingsUpdate to that chemist's hubs, and
// POST stand-in/push/<user>/<event> with a JSON body (or Push in a test) pushes any event, as the real backend does.
// Start: CylaNexBackend.exe [port [version exe]]   (default http://localhost:5080/, also answered on 127.0.0.1; version and exe: the update it offers), or in-process: new BackendServer(url).Start().
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CylaNexBackend
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            using (var server = new BackendServer($"http://localhost:{port}/"))
            {
                server.Start();
                if (args.Length > 2) server.ServeUpdate(args[1], File.ReadAllBytes(args[2]));
                Console.WriteLine($"CylaNex backend stand-in listening on {server.BaseAddress} (Ctrl+C to stop)");
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
            return 0;
        }
    }

    /// <summary>A chemist (pharmacy account) as the stand-in keeps it.</summary>
    public class ChemistRecord
    {
        public string UserName, Password, TAC, ResetCode, EmailCode;
        public JObject Profile = new JObject();
        public List<JObject> Staff = new List<JObject>();
        public List<JObject> Customers = new List<JObject>();
        public Dictionary<string, bool> Subscriptions = new Dictionary<string, bool>();   // product -> active
        public bool PaymentMethod;
        public int DispenseType;
        public string DispenseSiteSettingsJson;
        public JObject DispenseLogin = new JObject();   // dbUser/dbPass/dbTestPass of the dispense database, set up by support (tests set it)
        public Dictionary<string, JToken> Documents = new Dictionary<string, JToken>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>An e-mail or SMS the stand-in "sent" (reset codes, LRNRX set-up links).</summary>
    public class SentMessage { public string To, Text; }

    public partial class BackendServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly object gate = new object();
        private readonly List<ChemistRecord> chemists = new List<ChemistRecord>();
        private readonly Dictionary<string, ChemistRecord> accessTokens = new Dictionary<string, ChemistRecord>();
        private readonly Dictionary<string, ChemistRecord> refreshTokens = new Dictionary<string, ChemistRecord>();
        private readonly Random random = new Random();
        private int nextId = 1;
        private string latestVersion;
        private byte[] latestExe;

        // App (hub's AppNames value) -> billing product; the apps with their own subscription.
        private static readonly Dictionary<int, string> Products = new Dictionary<int, string>
        { { 2, "prod_quda" }, { 6, "prod_webbit" }, { 9, "prod_medidrop" }, { 5, "prod_halopay" }, { 4, "prod_sms" } };
        private static readonly Dictionary<string, string> ProductFlags = new Dictionary<string, string>
        { { "prod_quda", "UseQuda" }, { "prod_webbit", "UseWebbit" }, { "prod_medidrop", "UseMediDrop" }, { "prod_halopay", "UseHaloPay" }, { "prod_sms", "UseHaloText" } };
        private static readonly string[] ProfileFlags = { "UseWebbitLite", "UseZephyr", "UseHaloExpire", "UseHaloHire", "UseMedSync", "UseChemLink", "UseDocLink", "UseLRNRX" };
        private static readonly Dictionary<string, double> Coupons = new Dictionary<string, double> { { "YearlySub", 10 }, { "OMGQudaIsAmazing", 20 } };

        public BackendServer(string baseAddress = "http://localhost:5080/")
        {
            BaseAddress = baseAddress.EndsWith("/") ? baseAddress : baseAddress + "/";
            listener.Prefixes.Add(BaseAddress);
            if (BaseAddress.Contains("//localhost:")) listener.Prefixes.Add(BaseAddress.Replace("//localhost:", "//127.0.0.1:"));   // the host name is checked
        }

        public string BaseAddress { get; }
        public List<SentMessage> Outbox { get; } = new List<SentMessage>();

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop() { if (listener.IsListening) listener.Stop(); }
        public void Dispose() { Stop(); listener.Close(); }

        /// <summary>What the latest-version endpoint and the download serve.</summary>
        public void ServeUpdate(string version, byte[] exe) { lock (gate) { latestVersion = version; latestExe = exe; } }

        /// <summary>Test hook for billing: gives the chemist a default payment method (then subscriptions can be created).</summary>
        public void SetPaymentMethod(string userName, bool present) { lock (gate) Find(userName).PaymentMethod = present; }

        /// <summary>The stored chemist (for tests to read or to set profile flags).</summary>
        public ChemistRecord Chemist(string userName) { lock (gate) return Find(userName); }

        private ChemistRecord Find(string userName) => chemists.FirstOrDefault(c => string.Equals(c.UserName, userName, StringComparison.OrdinalIgnoreCase));

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { continue; }   // the loop ends once the listener is stopped
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private class Reply
        {
            public int Status = 200;
            public object Body;
            public byte[] Bytes;
            public string ContentType = "application/json";
            public string Location;
        }

        private static Reply Json(object body) => new Reply { Body = body };
        private static Reply Code(int status) => new Reply { Status = status };
        private static Reply Result(bool result, string message = null) => Json(new { result, message });

        private void Serve(HttpListenerContext context)
        {
            Reply reply;
            try
            {
                var request = context.Request;
                var text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                var socket = request.Url.AbsolutePath.StartsWith("/socket.io/");   // Engine.IO packets, not JSON
                var body = socket || string.IsNullOrWhiteSpace(text) ? new JObject() : JToken.Parse(text);
                var path = request.RawUrl.Split('?')[0].Substring(new Uri(BaseAddress).AbsolutePath.Length).Trim('/');   // still escaped
                var auth = request.Headers["Authorization"];
                if (socket) reply = Socket(request.HttpMethod, request.QueryString["sid"], text);   // a long poll waits outside the gate
                else lock (gate)
                {
                    accessTokens.TryGetValue(auth?.StartsWith("Bearer ") == true ? auth.Substring(7) : "", out var chemist);
                    reply = Handle(request.HttpMethod, path, body, request.Headers["X-Password"], chemist);
                }
            }
            catch (Exception ex)
            {
                reply = new Reply { Status = 500, Body = new { message = ex.Message } };
            }
            try
            {
                var response = context.Response;
                response.StatusCode = reply.Status;
                response.ContentType = reply.ContentType;
                if (reply.Location != null) response.RedirectLocation = reply.Location;
                var bytes = reply.Bytes ?? (reply.Body == null ? new byte[0] : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply.Body)));
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
            catch (Exception)   // the caller went away: the server goes on
            {
                try { context.Response.Abort(); } catch (Exception) { }
            }
        }

        private Reply Handle(string method, string path, JToken body, string password, ChemistRecord chemist)
        {
            var parts = path.Split('/').Select(Uri.UnescapeDataString).ToArray();   // a parameter may hold an escaped '/'
            path = string.Join("/", parts);
            var route = parts.Length > 1 ? parts[0] + "/" + parts[1] : path;
            var arg = parts.Length > 2 ? parts[2] : null;
            if (parts.Length == 2 && parts[0] == "phlink")   // the review link: the review page of the place ID stored by now
            {
                var place = (string)Find(parts[1])?.Profile["GooglePlaceID"];
                return string.IsNullOrEmpty(place) ? Code(404) : new Reply { Status = 302, Location = "https://search.google.com/local/writereview?placeid=" + Uri.EscapeDataString(place) };
            }
            switch (route)
            {
                case "Auth/Login": return Login(body);
                case "Auth/Refresh":
                    if (!refreshTokens.TryGetValue((string)body["refreshToken"] ?? "", out var owner)) return Code(401);
                    refreshTokens.Remove((string)body["refreshToken"]);
                    return Json(Tokens(owner));
                case "Register/Insert": return RegisterChemist(body, password);
                case "Password/Reset":
                {
                    var found = chemists.FirstOrDefault(c => string.Equals((string)c.Profile["email"], (string)body["email"], StringComparison.OrdinalIgnoreCase));
                    if (found == null) return Json(new { Result = false });
                    found.ResetCode = random.Next(100000, 1000000).ToString();
                    Outbox.Add(new SentMessage { To = (string)body["email"], Text = "Your CylaNex password reset code is " + found.ResetCode });
                    return Json(new { Result = true });
                }
                case "Password/ValidateToken":
                {
                    var found = chemists.FirstOrDefault(c => string.Equals((string)c.Profile["email"], (string)body["email"], StringComparison.OrdinalIgnoreCase));
                    if (found?.ResetCode == null || found.ResetCode != (string)body["token"] || string.IsNullOrEmpty(password)) return Json(new { Result = false });
                    found.Password = password;
                    found.ResetCode = null;
                    return Json(new { Result = true });
                }
                case "Stripe/CreateCustomer": return Json(new { id = "cus_" + NewId(), email = (string)body["billingEmail"] ?? (string)body["email"] });
                case "Updates/Latest": return latestVersion == null ? Code(404) : Json(new { version = latestVersion });
                case "Updates/Download":
                    return latestVersion == null || arg != latestVersion ? Code(404) : new Reply { Bytes = latestExe, ContentType = "application/octet-stream" };
                case "stand-in/push":
                    if (Find(arg) == null || parts.Length < 4) return Code(404);
                    Push(Find(arg), parts[3], body);
                    return Result(true);
                case "billing/portal": return new Reply { ContentType = "text/html", Bytes = Encoding.UTF8.GetBytes("<html><body>CylaNex billing (stand-in): payment details are not taken here.</body></html>") };
            }
            if (chemist == null) return Code(401);
            switch (route)
            {
                case "Chemist/GetChemistData": return Json(ChemistData(chemist));
                case "Chemist/ProfileSettings":
                case "Chemist/AddressVerification":
                    chemist.Profile.Merge(body);
                    Push(chemist, "ChemistSettingsUpdate");
                    return Result(true);
                case "Chemist/SendEmailCode":
                    chemist.EmailCode = random.Next(100000, 1000000).ToString();
                    Outbox.Add(new SentMessage { To = (string)chemist.Profile["email"], Text = "Your CylaNex email validation code is " + chemist.EmailCode });
                    return Result(true);
                case "Chemist/ValidateEmail":
                    if (chemist.EmailCode == null || chemist.EmailCode != (string)body["code"]) return Result(false);
                    chemist.Profile["emailValidated"] = true;
                    chemist.EmailCode = null;
                    return Result(true);
                case "Chemist/UpdateChemistDispenseSiteSettings":
                    chemist.DispenseType = (int?)body["DispenseType"] ?? 0;
                    chemist.DispenseSiteSettingsJson = (string)body["DispenseSiteSettingsJson"];
                    return Result(true);
                case "Chemist/GetDispenseSystemSecurity":
                {
                    if (arg != chemist.DispenseType.ToString()) return Code(404);
                    var security = (JObject)chemist.DispenseLogin.DeepClone();
                    security["serviceSettingsJson"] = chemist.DispenseSiteSettingsJson;
                    return Json(security);
                }
                case "Chemist/GetDedicatedNumber":
                    if (!Active(chemist, "prod_sms")) return Code(404);
                    if (chemist.Profile["SMSDedicatedNumber"] == null)
                    {
                        chemist.Profile["SMSDedicatedNumber"] = "04" + random.Next(10000000, 100000000);
                        Push(chemist, "ChemistSettingsUpdate");
                    }
                    return Json(new { PhoneNumber = (string)chemist.Profile["SMSDedicatedNumber"] });
                case "Chemist/InsertQuda":
                case "Chemist/InsertWebbit":
                case "Chemist/InsertChemistMediDrop":
                    if (!Active(chemist, route == "Chemist/InsertQuda" ? "prod_quda" : route == "Chemist/InsertWebbit" ? "prod_webbit" : "prod_medidrop")) return Result(false, "No subscription for this app.");
                    return Result(true);
                case "License/Update": return Json(new { status = "Failure", message = "No terminals left on this subscription." });
                case "License/Delete": return Result(true);   // no terminal is ever registered here
                case "Stripe/GetSubscriptions":
                    return Json(chemist.Subscriptions.Select(s => new { id = "sub_" + s.Key, plan = new { id = s.Key + "_month", product = s.Key }, PHActiveStatus = s.Value }));
                case "Stripe/GetReferences":
                    return Json(new { QudaProductID = "prod_quda", WebbitProductID = "prod_webbit", MediDropProductID = "prod_medidrop", HaloPayProductID = "prod_halopay", HaloPayMonthlyID = "prod_halopay_month", DedicatedSMSProductID = "prod_sms" });
                case "Stripe/GetCoupon":
                    return arg != null && Coupons.TryGetValue(arg, out var off) ? Json(new { id = arg, name = arg, percent_off = off }) : Code(404);
                case "Stripe/HasPaymentMethod": return Json(chemist.PaymentMethod);
                case "Stripe/GetBillingURL":
                case "Stripe/GetInitialURL": return Json(BaseAddress + "billing/portal");
                case "Stripe/GetPrices":
                    if (!int.TryParse(arg, out var app) || !Products.TryGetValue(app, out var product)) return Json(new object[0]);
                    return Json(new[] { new { priceID = product + "_month", interval = "month", priceName = "$99.00 / month", unit_amount = 9900, priceDefaultValue = 99m },
                                        new { priceID = product + "_year", interval = "year", priceName = "$990.00 / year", unit_amount = 99000, priceDefaultValue = 1188m } });
                case "Stripe/CreateSubscription":
                case "Stripe/CreateSMSSubscription":
                {
                    if (!chemist.PaymentMethod) return Result(false, "No default payment method.");
                    var price = route == "Stripe/CreateSMSSubscription" ? "prod_sms_month" : (string)body["priceID"] ?? "";
                    var sub = Products.Values.FirstOrDefault(p => price.StartsWith(p + "_"));
                    if (sub == null) return Result(false, "Unknown price.");
                    chemist.Subscriptions[sub] = true;
                    Push(chemist, "ChemistSettingsUpdate");
                    return Result(true);
                }
                case "Staff/GetList":
                    return Json(chemist.Staff.Where(s => arg != "True" || (bool)s["active"]).Select(PublicStaff));
                case "Staff/CheckReferralCode":
                {
                    var found = chemists.SelectMany(c => c.Staff).FirstOrDefault(s => (string)s["referralCode"] == arg);
                    return found == null ? Code(404) : Json(PublicStaff(found));
                }
                case "Staff/ValidateStaffCode":
                {
                    var found = chemist.Staff.FirstOrDefault(s => (string)s["staffCode"] == (string)body["staffCode"] && ((bool)s["active"] || body["activeOnly"]?.Value<bool>() != true));
                    return found == null ? Code(404) : Json(PublicStaff(found));
                }
                case "Staff/Save": return SaveStaff(chemist, (JObject)body);
                case "Quda/ScriptNumberSearch":
                    return Json(chemist.Documents.Where(d => d.Key.StartsWith("Quda/", StringComparison.OrdinalIgnoreCase))
                        .SelectMany(d => d.Value is JArray a ? a.Children().ToArray() : new[] { d.Value })
                        .Where(o => o is JObject j && j.Properties().Any(p => p.Name.Equals("scriptNumber", StringComparison.OrdinalIgnoreCase) && (string)p.Value == arg)));
                case "Customer/InsertOrUpdateFromDispense":
                {
                    var id = (int?)body["DispenseCustomerID"];
                    var customer = chemist.Customers.FirstOrDefault(c => (int?)c["DispenseCustomerID"] == id);
                    var added = customer == null;
                    if (added) chemist.Customers.Add(customer = new JObject { ["CustomerID"] = NewId(), ["DispenseCustomerID"] = id });
                    // The dispense record's details: all of them on a new record, on an existing one only those the flags name.
                    if (added || (bool?)body["updateName"] == true)
                    {
                        customer["FirstName"] = body["FirstName"];
                        customer["LastName"] = body["LastName"];
                    }
                    if (added || (bool?)body["updatePhone"] == true) customer["Phone"] = body["Phone"];
                    return Json(customer);
                }
                case "Customer/Search":
                {
                    var text = ((string)body["searchText"] ?? "").ToLowerInvariant();
                    return Json(chemist.Customers.Where(c => new[] { "FirstName", "LastName", "Phone" }.Any(f => ((string)c[f] ?? "").ToLowerInvariant().Contains(text))));
                }
                case "Customer/Update":
                {
                    var customer = chemist.Customers.FirstOrDefault(c => (int?)c["CustomerID"] == (int?)body["CustomerID"]);
                    if (customer == null) return Result(false, "No such customer.");
                    customer.Merge(body);
                    return Result(true);
                }
                case "Address/Search":   // the address look-up service is not here: it searches the pharmacies' stored addresses
                    return Json(chemists.Select(c => new { c.UserName, p = c.Profile, full = (string)c.Profile["VerifiedFullAddress"] ?? $"{c.Profile["address"]}, {c.Profile["suburb"]} {c.Profile["state"]} {c.Profile["postcode"]}" })
                        .Where(x => x.full.IndexOf(arg ?? "", StringComparison.OrdinalIgnoreCase) >= 0)
                        .Select(x => new { Latitude = x.p["Latitude"], Longitude = x.p["Longitude"], PlaceID = (string)x.p["GooglePlaceID"] ?? "place-" + x.UserName, ValidatedFullAddress = x.full }));
                case "Ping/RequestReviewLink":
                case "Ping/RequestAppInfo":
                case "Ping/HaloPaySetup":
                case "Ping/DedicatedNumberCancel":
                    if (route == "Ping/DedicatedNumberCancel")
                    {
                        if (chemist.Subscriptions.ContainsKey("prod_sms")) chemist.Subscriptions["prod_sms"] = false;
                        chemist.Profile.Remove("SMSDedicatedNumber");
                        Push(chemist, "ChemistSettingsUpdate");
                    }
                    return Result(true);
                case "Phlink/CreateGoogleReviewLink": return Json(BaseAddress + "phlink/" + Uri.EscapeDataString(chemist.UserName));
                case "LRNRX/GetCourseProgress":
                    return Json(chemist.Staff.Where(s => (bool)s["active"] && s["LRNRXID"] != null).Select(s => new
                    {
                        staffName = (string)s["staffName"],
                        courses = chemist.Documents.TryGetValue("LRNRX/Progress/" + s["staffID"], out var progress) ? progress : new JArray()
                    }));
                case "LRNRX/SendStaffSetupMessages":
                    foreach (var id in body["staffIDs"]?.Values<int>() ?? Enumerable.Empty<int>())
                    {
                        var staff = chemist.Staff.FirstOrDefault(s => (int)s["staffID"] == id);
                        if (staff == null || string.IsNullOrEmpty((string)staff["staffPhone"])) return Result(false, $"Staff {id} has no phone number.");
                        if (staff["LRNRXID"] == null || staff["LRNRXID"].Type == JTokenType.Null) staff["LRNRXID"] = NewId();
                        Outbox.Add(new SentMessage { To = (string)staff["staffPhone"], Text = $"{(string)body["sentBy"] ?? "Your pharmacy"} has invited you to LRNRX: {BaseAddress}lrnrx/{staff["LRNRXID"]}" });
                    }
                    return Result(true);
                // The modules' writes the hub makes: one order, message or payment request into the list the dashboard reads.
                case "Quda/Orders" when method == "PUT":
                    Upsert(chemist, path, "OrderID", (JObject)body);
                    return Result(true);
                case "Quda/SpeedScanSMS":
                case "HaloText/Messages":
                {
                    var customer = chemist.Customers.FirstOrDefault(c => route == "Quda/SpeedScanSMS" ? (int?)c["DispenseCustomerID"] == (int?)body["DispenseCustomerID"] : (int?)c["CustomerID"] == (int?)body["CustomerID"]);
                    var phone = (string)body["Phone"] ?? (string)customer?["Phone"];
                    if (string.IsNullOrEmpty(phone)) return Result(false, "No phone number for this customer.");
                    Outbox.Add(new SentMessage { To = phone, Text = (string)body["Message"] });
                    if (route == "HaloText/Messages")
                        Upsert(chemist, "HaloText/Conversations", "CustomerID", new JObject { ["CustomerID"] = body["CustomerID"], ["FirstName"] = customer?["FirstName"], ["LastName"] = customer?["LastName"], ["Phone"] = phone, ["LastMessage"] = body["Message"], ["Date"] = DateTime.Now });
                    return Result(true);
                }
                case "HaloPay/NewRequest":
                {
                    var customer = chemist.Customers.FirstOrDefault(c => (int?)c["CustomerID"] == (int?)body["CustomerID"]);
                    var sent = Upsert(chemist, "HaloPay/Transactions", "TransactionID", new JObject { ["CustomerName"] = $"{customer?["FirstName"]} {customer?["LastName"]}".Trim(), ["Description"] = body["PaymentDescription"], ["Amount"] = body["Amount"], ["Status"] = "Requested", ["Date"] = DateTime.Now });
                    if (!string.IsNullOrEmpty((string)body["Phone"])) Outbox.Add(new SentMessage { To = (string)body["Phone"], Text = $"Payment request: {body["PaymentDescription"]} ${body["Amount"]} {BaseAddress}halopay/{sent["TransactionID"]}" });
                    return Result(true);
                }
                case "HaloPay/Transaction":
                {
                    var found = (chemist.Documents.TryGetValue("HaloPay/Transactions", out var list) ? list : new JArray()).FirstOrDefault(t => (string)t["TransactionID"] == arg);
                    return found == null ? Code(404) : Json(found);
                }
            }
            // A plain per-chemist document store for every other path (the modules' own endpoints).
            switch (method)
            {
                case "GET":
                    if (chemist.Documents.TryGetValue(path, out var doc)) return Json(doc);
                    return route.StartsWith("LRNRX/") ? Json(new object[0]) : Code(404);
                case "DELETE": return Result(chemist.Documents.Remove(path));
                default:
                    chemist.Documents[path] = body;
                    return Result(true);
            }
        }

        private Reply Login(JToken body)
        {
            var chemist = Find((string)body["userName"]);
            if (chemist == null || chemist.Password != (string)body["password"] || chemist.TAC != (string)body["TAC"]) return Code(401);
            return Json(Tokens(chemist));
        }

        private object Tokens(ChemistRecord chemist)
        {
            var access = Guid.NewGuid().ToString("N");
            var refresh = Guid.NewGuid().ToString("N");
            accessTokens[access] = chemist;
            refreshTokens[refresh] = chemist;
            return new { accessToken = access, refreshToken = refresh, accountKey = chemist.UserName, chemistName = (string)chemist.Profile["chemistName"] };
        }

        private Reply RegisterChemist(JToken body, string password)
        {
            var userName = (string)body["userName"];
            if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrEmpty(password)) return Json(new { Result = false, Message = "Username and password are required." });
            if (Find(userName) != null) return Json(new { Result = false, Message = "Username already taken." });
            var chemist = new ChemistRecord { UserName = userName, Password = password, TAC = random.Next(100000, 1000000).ToString(), Profile = (JObject)body.DeepClone() };
            chemist.Profile["emailValidated"] = false;
            chemists.Add(chemist);
            if (!string.IsNullOrEmpty((string)body["StaffName"]))
                chemist.Staff.Add(new JObject { ["staffID"] = NewId(), ["staffName"] = (string)body["StaffName"], ["staffPhone"] = (string)body["phone"], ["active"] = true, ["referralCode"] = NewReferral() });
            return Json(new { Result = true, chemist.TAC });
        }

        private Reply SaveStaff(ChemistRecord chemist, JObject body)
        {
            var code = (string)body["staffCode"];
            var id = (int?)body["staffID"];
            if (!string.IsNullOrEmpty(code) && chemist.Staff.Any(s => (string)s["staffCode"] == code && (int)s["staffID"] != id)) return Result(false, "Staff code already in use.");
            var staff = chemist.Staff.FirstOrDefault(s => (int)s["staffID"] == id);
            if (staff == null)
            {
                chemist.Staff.Add(staff = new JObject { ["staffID"] = NewId(), ["referralCode"] = NewReferral(), ["active"] = true });
            }
            foreach (var p in body.Properties().Where(p => p.Name != "staffID" && p.Name != "referralCode" && p.Value.Type != JTokenType.Null))
                staff[p.Name] = p.Value;
            return Result(true, (string)staff["staffID"]);
        }

        /// <summary>Adds the item to the list stored at path (a new ID when it has none), or updates the one with its ID.</summary>
        private JObject Upsert(ChemistRecord chemist, string path, string idField, JObject item)
        {
            if (!(chemist.Documents.TryGetValue(path, out var doc) && doc is JArray list)) chemist.Documents[path] = list = new JArray();
            var id = (int?)item[idField] ?? 0;
            var old = list.Children<JObject>().FirstOrDefault(o => id != 0 && (int?)o[idField] == id);
            if (old != null) { old.Merge(item); return old; }
            if (id == 0) item[idField] = NewId();
            list.Add(item);
            return item;
        }

        private static JObject PublicStaff(JObject staff)
        {
            var copy = (JObject)staff.DeepClone();
            copy.Remove("staffCode");
            return copy;
        }

        private object ChemistData(ChemistRecord chemist)
        {
            var profile = (JObject)chemist.Profile.DeepClone();
            foreach (var flag in ProductFlags) profile[flag.Value] = Active(chemist, flag.Key);
            foreach (var flag in ProfileFlags) profile[flag] = chemist.Profile[flag]?.Value<bool>() == true;
            return new
            {
                chemistProfile = profile,
                dispenseConnectionInfo = new { dispenseType = chemist.DispenseType, CurrentLoginDetails = new { }, dispenseServiceSettingsJson = chemist.DispenseSiteSettingsJson },
                staffData = chemist.Staff.Where(s => (bool)s["active"]).Select(PublicStaff)
            };
        }

        private static bool Active(ChemistRecord chemist, string product) => chemist.Subscriptions.TryGetValue(product, out var active) && active;
        private int NewId() => nextId++;
        private string NewReferral() => "REF" + random.Next(100000, 1000000);
    }
}
