using System;
using System.Linq;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Models.PHAPI;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.Settings;
using Newtonsoft.Json;
using RestSharp;

namespace MELSAVEL.Common.Services
{
    /// <summary>
    /// The hub's backend client (base address: registry value ApiBaseUrl): sign-in, token refresh
    /// and plain calls. Authenticated calls carry the active account's access token.
    /// </summary>
    public static class CylaNexAPI
    {
        private static RestClient client;
        private static string clientBase;

        /// <summary>Tokens the backend hands out at sign-in and refresh.</summary>
        private class TokenResponse
        {
            public string accessToken { get; set; }
            public string refreshToken { get; set; }
            public string accountKey { get; set; }
            public string chemistName { get; set; }
        }

        /// <summary>Signs in; on success the account becomes the active one (kept in the token store, and the next start signs in from it, when remember-me is set).</summary>
        public static bool Login(LoginDetails details, string password, bool autoLogin)
        {
            var tokens = SignIn(details, password);
            if (tokens == null) return false;
            AccountContext.SaveAccount(tokens.accountKey, tokens.chemistName, tokens.refreshToken, autoLogin);
            PHLocalSettings.RegistryLevel.autoLogin = autoLogin;
            AccountContext.CurrentAccessToken = tokens.accessToken;
            return true;
        }

        /// <summary>Signs another store in and adds it to the token store; the active account stays as it was.</summary>
        public static bool MultiStoreLogin(LoginDetails details, string password)
        {
            var tokens = SignIn(details, password);
            if (tokens == null) return false;
            var activeKey = AccountContext.CurrentAccountKey;
            var activeName = AccountContext.CurrentChemistName;
            var activeRefresh = AccountContext.CurrentRefreshToken;
            var activeToken = AccountContext.CurrentAccessToken;
            AccountContext.SaveAccount(tokens.accountKey, tokens.chemistName, tokens.refreshToken, true);
            if (!string.IsNullOrEmpty(activeKey))
            {
                // The store that was active stays active, remembered or not.
                AccountContext.SetActive(activeKey, activeName, activeRefresh);
                AccountContext.CurrentAccessToken = activeToken;
            }
            else
                AccountContext.CurrentAccessToken = tokens.accessToken;
            return true;
        }

        /// <summary>Swaps the active account's refresh token for new tokens; false when the backend refuses it.</summary>
        public static bool RefreshToken()
        {
            var refreshToken = AccountContext.CurrentRefreshToken;
            if (string.IsNullOrEmpty(refreshToken)) return false;
            var response = Send(Method.Post, APICalls.AuthCalls.Refresh, "", new { refreshToken }, null, false);
            var tokens = response.IsSuccessful ? ApiJson.Read<TokenResponse>(response.Content) : null;
            if (tokens?.accessToken == null) return false;
            var key = AccountContext.CurrentAccountKey;
            var stored = AccountContext.ListAll().Any(a => a.AccountKey == key);
            AccountContext.SaveAccount(key, tokens.chemistName ?? AccountContext.CurrentChemistName, tokens.refreshToken, stored);
            AccountContext.CurrentAccessToken = tokens.accessToken;
            return true;
        }

        /// <summary>A call whose answer is read as PHAPIResponse; a refused or failed call gives Result false.</summary>
        public static PHAPIResponse Call(Method method, string endpoint, string parameter, object body, string password = null)
        {
            return Call<PHAPIResponse>(method, endpoint, parameter, body, password) ?? new PHAPIResponse();
        }

        /// <summary>A call whose answer is read as T (default when the call fails). The password, if any, travels in the X-Password header.</summary>
        public static T Call<T>(Method method, string endpoint, string parameter, object body, string password = null)
        {
            var response = Send(method, endpoint, parameter, body, password);
            return Read<T>(response);
        }

        private static TokenResponse SignIn(LoginDetails details, string password)
        {
            var response = Send(Method.Post, APICalls.AuthCalls.Login, "", new { details.userName, details.TAC, password }, null, false);
            var tokens = response.IsSuccessful ? ApiJson.Read<TokenResponse>(response.Content) : null;
            if (tokens?.accessToken == null) return null;
            tokens.accountKey = tokens.accountKey ?? details.userName;
            return tokens;
        }

        /// <summary>The answer read as T; on a refusal the body is still read when it has one (e.g. a status), else default.</summary>
        internal static T Read<T>(RestResponse response)
        {
            try { return ApiJson.Read<T>(response.Content); }
            catch (JsonException) { return default; }
        }

        internal static RestResponse Send(Method method, string endpoint, string parameter, object body, string password = null, bool authorised = true)
        {
            var request = new RestRequest(string.IsNullOrEmpty(parameter) ? endpoint : endpoint + "/" + Uri.EscapeDataString(parameter), method);
            if (authorised && !string.IsNullOrEmpty(AccountContext.CurrentAccessToken))
                request.AddHeader("Authorization", "Bearer " + AccountContext.CurrentAccessToken);
            if (password != null) request.AddHeader("X-Password", password);
            if (body != null) request.AddStringBody(JsonConvert.SerializeObject(body), ContentType.Json);
            var response = Client().Execute(request);
            if (!response.IsSuccessful)
                AppLogger.Warning($"API {method} {endpoint} failed: {(int)response.StatusCode} {response.ErrorMessage}");
            return response;
        }

        internal static RestClient Client()
        {
            var baseUrl = PHLocalSettings.RegistryLevel.ApiBaseUrl;
            if (string.IsNullOrEmpty(baseUrl))
                throw new InvalidOperationException("The backend address is not set (registry value ApiBaseUrl under HKCU\\SOFTWARE\\CylaNex).");
            lock (typeof(CylaNexAPI))
            {
                if (client == null || clientBase != baseUrl)
                {
                    client = new RestClient(new RestClientOptions(baseUrl));
                    clientBase = baseUrl;
                }
                return client;
            }
        }
    }
}
