using MELSAVEL.Common.SharedUI.Classes;
using MELSAVEL.Suite.Views.Common;

namespace MELSAVEL.Common.SharedUI.HelperClasses
{
    public static class Validator
    {
        /// <summary>
        /// Asks for the staff member's code in the input box and checks it with the backend;
        /// checkRights also requires the staff member's rights. Cancel gives false.
        /// </summary>
        public static bool ValidatePassword(bool checkRights)
        {
            string code = frmInputBox.Ask(SafeWindowFinder.GetBestWindow(), "Please enter your staff code to continue.");
            if (string.IsNullOrEmpty(code)) return false;
            return StaffServices.ValidateStaffCode(code, checkRights) != null;
        }
    }
}
