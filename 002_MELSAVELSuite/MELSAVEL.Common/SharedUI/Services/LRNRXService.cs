/*
 * Wraps the backend's learning-module calls. Four list reads share the Get helper, and one write
 * sends the setup texts. Both a failed read and a refused write surface as
 * InvalidOperationException, so callers must catch it.
 */
using System;
using System.Collections.Generic;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.Models.LRNRX.LRNRX_Responses;
using RestSharp;

namespace MELSAVEL.Common.SharedUI.Services
{
    /// <summary>Learning modules (LRNRX): courses, modules, items, staff progress and setup SMS.</summary>
    public static class LRNRXService
    {
        public static List<LRNRXCourseResponse> GetCourses() => Get<LRNRXCourseResponse>(LRNRXCalls.GetCourses);
        public static List<LRNRXModuleResponse> GetModules() => Get<LRNRXModuleResponse>(LRNRXCalls.GetModules);
        public static List<LRNRXModuleItemResponse> GetModuleItems() => Get<LRNRXModuleItemResponse>(LRNRXCalls.GetModuleItems);
        public static List<LRNRXStaffProgressResponse> GetCourseProgress() => Get<LRNRXStaffProgressResponse>(LRNRXCalls.GetCourseProgress);

        /// <summary>Texts the staff members their LRNRX sign-up link; throws when the backend refuses.</summary>
        public static void SendStaffSetupMessages(List<int> staffIDs, string sentBy = null)
        {
            var result = ApiService.Update(LRNRXCalls.SendStaffSetupMessages, new { staffIDs, sentBy });
            if (!result.result) throw new InvalidOperationException("Setup messages not sent: " + result.message);
        }

        /// <summary>
        /// ApiService.Select returns null when the call fails, and that null becomes an exception
        /// here. An empty list therefore means the backend really returned none.
        /// </summary>
        private static List<T> Get<T>(string endpoint) =>
            ApiService.Select<List<T>>(Method.Get, endpoint) ?? throw new InvalidOperationException(endpoint + " returned no data.");
    }
}
