using MELSAVEL.Common.Helper_Classes.Validators;
using System.Text.RegularExpressions;

namespace MELSAVEL.Common.SharedUI.HelperClasses.VMUtilities
{
    public static class PhoneNumberValidation
    {
        /// <summary>
        /// An Australian mobile number: 04 and eight more digits, or +61 4...; spaces, dashes and
        /// brackets are ignored.
        /// </summary>
        public static bool IsValidMobileNumber(string number) => Regex.IsMatch(PhoneValidator.Normalise(number), @"^04\d{8}$");
    }
}
