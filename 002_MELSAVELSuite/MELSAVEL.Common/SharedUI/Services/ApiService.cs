using System.Linq;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Services;
using RestSharp;

namespace MELSAVEL.Common.SharedUI.Services
{
    /// <summary>Authenticated backend calls of the screens and services (bearer token of the active account).</summary>
    public static class ApiService
    {
        /// <summary>Calls endpoint/parameter/a/b/c (empty parts left out) and reads the answer as T; default when the call fails.</summary>
        public static T Select<T>(Method method, string endpoint, string parameter = "", object body = null, string a = "", string b = "", string c = "")
        {
            var path = string.Join("/", new[] { parameter, a, b, c }.Where(p => !string.IsNullOrEmpty(p)).Select(System.Uri.EscapeDataString));
            var response = CylaNexAPI.Send(method, string.IsNullOrEmpty(path) ? endpoint : endpoint + "/" + path, "", body);
            return CylaNexAPI.Read<T>(response);
        }

        /// <summary>Sends body with PUT; result is the backend's answer, true for an accepted call without one, false for a refused or failed call.</summary>
        public static APICallResult Update(string endpoint, object body)
        {
            var response = CylaNexAPI.Send(Method.Put, endpoint, "", body);
            if (!response.IsSuccessful) return new APICallResult { result = false, message = response.ErrorMessage ?? response.StatusCode.ToString() };
            return CylaNexAPI.Read<APICallResult>(response) ?? new APICallResult { result = true };
        }
    }
}
