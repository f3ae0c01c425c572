using System;
using System.Collections.Generic;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.ServiceHelpers.Logging;
using MELSAVEL.Common.SharedUI.Services;
using RestSharp;

namespace MELSAVEL.Common.SharedUI.Classes
{
    /// <summary>Staff sign-in by staff code and the local copy of the chemist's staff list.</summary>
    public static class StaffServices
    {
        public static Func<Staff> StaffPrompt { get; set; }   // seam: set by the hub to show the staff-code prompt

        /// <summary>The staff member with this code (checked by the backend), or null for an unknown code.</summary>
        public static Staff ValidateStaffCode(string code, bool activeOnly)
        {
            if (string.IsNullOrWhiteSpace(code)) return null;
            var staff = ApiService.Select<Staff>(Method.Post, StaffCalls.ValidateStaffCode, "", new { staffCode = code.Trim(), activeOnly });
            if (staff == null) AppLogger.Warning("Staff code not recognised");
            return staff;
        }

        /// <summary>The signed-in staff member (PermaStaff), else the one the staff-code prompt returns; null when cancelled.</summary>
        public static Staff GetStaffLogin()
        {
            if (PermaStaff.Staff != null) return PermaStaff.Staff;
            if (StaffPrompt == null)
            {
                AppLogger.Warning("No staff member signed in and no staff-code prompt available");
                return null;
            }
            return StaffPrompt();
        }

        /// <summary>Reloads the active staff into PHSettings.current.staffData.</summary>
        public static void RefreshLocalStaffList()
        {
            var staff = ApiService.Select<List<Staff>>(Method.Get, StaffCalls.GetList, true.ToString());
            if (staff != null && PHSettings.current != null) PHSettings.current.staffData = staff;
        }
    }

    /// <summary>The staff member signed in on the main window for the whole session.</summary>
    public static class PermaStaff { public static Staff Staff { get; set; } }
}
