/*
 * Checks an email address by trimming it and matching it against one regular expression.
 */
using MELSAVEL.Common.Models.Validators;
using System.Text.RegularExpressions;

namespace MELSAVEL.Common.Helper_Classes.Validators
{
    public class EmailValidator : IEmailValidator
    {
        private static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]{2,}$");

        public bool IsValid(string email, bool required = true)
        {
            if (string.IsNullOrWhiteSpace(email)) return !required;
            return EmailPattern.IsMatch(email.Trim());
        }
    }
}
