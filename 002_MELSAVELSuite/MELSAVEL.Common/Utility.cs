using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Text.RegularExpressions;

namespace MELSAVEL.Common
{
    /// <summary>Text helpers: typed-input rules, SecureString to text, and the password rules.</summary>
    public static class Utility
    {
        /// <summary>
        /// True when the typed text passes the rule: "numbers" allows digits only; any other rule
        /// allows all text.
        /// </summary>
        public static bool IsTextAllowed(string text, string rule)
        {
            if (string.Equals(rule, "numbers", StringComparison.OrdinalIgnoreCase))
                return Regex.IsMatch(text ?? "", "^[0-9]*$");
            return true;
        }

        public static string SecureStringToPlainText(this SecureString value)
        {
            if (value == null) return string.Empty;
            IntPtr ptr = IntPtr.Zero;
            try
            {
                ptr = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(ptr) ?? string.Empty;
            }
            finally
            {
                if (ptr != IntPtr.Zero) Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }

        public static bool IsNullOrEmpty(this SecureString value) => value == null || value.Length == 0;

        public static bool IsAllNumbers(this string value) => !string.IsNullOrEmpty(value) && value.All(char.IsDigit);

        // Password rules: at least 8 characters with an upper-case letter, a lower-case letter and a digit.
        public static bool HasMinimum8Chars(string value) => value != null && value.Length >= 8;
        public static bool HasUpperChar(string value) => value != null && value.Any(char.IsUpper);
        public static bool HasLowerChar(string value) => value != null && value.Any(char.IsLower);
        public static bool HasNumber(string value) => value != null && value.Any(char.IsDigit);
    }
}
