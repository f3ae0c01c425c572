/*
 * Edits one staff record in a dialog. With a null ID it starts blank. Otherwise it fetches the
 * staff list and picks the matching member; if none matches, it falls back to a new Staff that
 * carries only that ID. Save_Click checks the name, an optional mobile number and, for a record
 * without an ID, a login code. It then posts the record and sets DialogResult true only on
 * success, which closes the dialog and lets frmUserList reload.
 */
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
        /// <summary>
        /// The constructor reassigns this field when an ID is given, which readonly allows; every
        /// path leaves it non-null.
        /// </summary>
        private readonly Staff staff = new Staff();

        public frmUser(int? staffID)
        {
            InitializeComponent();
            if (staffID == null) return;
            staff = ApiService.Select<List<Staff>>(Method.Get, StaffCalls.GetList)?.FirstOrDefault(s => s.staffID == staffID) ?? new Staff { staffID = staffID };
            txtName.Text = staff.staffName;
            txtPhone.Text = staff.staffPhone;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                NotificationManagerServices.Notifier.WarningPH("Please enter a name.");
                return;
            }
            // An empty phone field is allowed; only text that has been entered is validated.
            if (!string.IsNullOrEmpty(txtPhone.Text) && !PhoneNumberValidation.IsValidMobileNumber(txtPhone.Text))
            {
                NotificationManagerServices.Notifier.WarningPH("Invalid mobile number.");
                return;
            }
            if (staff.staffID == null && string.IsNullOrEmpty(pbCode.Password))
            {
                NotificationManagerServices.Notifier.WarningPH("Please enter a staff login code.");
                return;
            }

            // An empty code is sent as null, which keeps the staff member's current code.
            staff.staffName = txtName.Text.Trim();
            staff.staffPhone = txtPhone.Text.Trim();
            staff.staffCode = string.IsNullOrEmpty(pbCode.Password) ? null : pbCode.Password;
            if (!ApiService.Update(StaffCalls.Save, staff).result)
            {
                NotificationManagerServices.Notifier.ErrorPH("Failed to save staff member.");
                return;
            }
            NotificationManagerServices.Notifier.SuccessPH("Staff member saved.");
            DialogResult = true;
        }
    }
}
