using MELSAVEL.Common.APICalls;
using RestSharp;

namespace MELSAVEL.Common.SharedUI.Services
{
    public static class PhlinkService
    {
        /// <summary>The Google review link of the pharmacy's verified place.</summary>
        public static string CreateGoogleReviewLink() => ApiService.Select<string>(Method.Get, PhlinkCalls.CreateGoogleReviewLink);
    }
}
