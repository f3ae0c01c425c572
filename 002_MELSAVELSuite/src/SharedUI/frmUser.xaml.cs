using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.SharedUI.HelperClasses.VMUtilities;
using MELSAVEL.Common.SharedUI.Services;
using RestSharp;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MELSAVEL.Common.SharedUI
{
    /// <summary>
    /// Adds a staff member (null ID) or edits one; Save posts the details to the backend and
    /// closes with DialogResult true.
    /// </summary>
    public partial class frmUser : Window
    {
        /// <summary>Backend endpoint that inserts or updates one staff member.</summary>
        public const string StaffUpsert = "Staff/Upsert";

        private readonly int? staffID;

        public frmUser(int? staffID)
        {
            InitializeComponent();
            this.staffID = staffID;
            if (staffID == null) return;
            var staff = ApiService.Select<List<Staff>>(Method.Get, StaffCalls.GetList)?.FirstOrDefault(s => s.staffID == staffID);
            txtName.Text = staff?.staffName;
            txtPhone.Text = staff?.staffPhone;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                NotificationManagerServices.Notifier.WarningPH("Please enter a name.");
                return;
            }
            if (!string.IsNullOrEmpty(txtPhone.Text) && !PhoneNumberValidation.IsValidMobileNumber(txtPhone.Text))
            {
                NotificationManagerServices.Notifier.WarningPH("Invalid mobile number.");
                return;
            }
            if (staffID == null && string.IsNullOrEmpty(pbCode.Password))
            {
                NotificationManagerServices.Notifier.WarningPH("Please enter a staff login code.");
                return;
            }

            var request = new StaffDetails_Upsert { staffID = staffID, staffName = txtName.Text.Trim(), staffPhone = txtPhone.Text.Trim(), staffCode = pbCode.Password };
            if (!ApiService.Update(StaffUpsert, request).result)
            {
                NotificationManagerServices.Notifier.ErrorPH("Failed to save staff member.");
                return;
            }
            NotificationManagerServices.Notifier.SuccessPH("Staff member saved.");
            DialogResult = true;
        }
    }

    /// <summary>Body of StaffUpsert; an empty staffCode keeps the current code.</summary>
    public class StaffDetails_Upsert
    {
        public int? staffID { get; set; }
        public string staffName { get; set; }
        public string staffPhone { get; set; }
        public string staffCode { get; set; }
    }
}
