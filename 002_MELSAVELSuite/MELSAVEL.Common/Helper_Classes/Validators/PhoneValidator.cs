/*
 * Accepts ten-digit Australian numbers starting 02, 03, 04, 07 or 08, after stripping spaces,
 * dashes and brackets and turning +61 into 0.
 */
using MELSAVEL.Common.Models.Validators;
using System.Text.RegularExpressions;

namespace MELSAVEL.Common.Helper_Classes.Validators
{
    public class PhoneValidator : IPhoneValidator
    {
        /// <summary>Spaces, dashes and brackets are ignored; +61 stands for the leading 0.</summary>
        public bool IsValid(string phone) => Regex.IsMatch(Normalise(phone), @"^0[23478]\d{8}$");

        internal static string Normalise(string phone)
        {
            var digits = Regex.Replace(phone ?? "", @"[\s\-()]", "");
            // "+61 412 345 678" becomes 0412345678 and matches; "61412345678" without the plus
            // stays as it is and fails the pattern.
            return digits.StartsWith("+61") ? "0" + digits.Substring(3) : digits;
        }
    }
}
