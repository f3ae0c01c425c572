using MELSAVEL.Common.Models.Validators;
using System.Linq;

namespace MELSAVEL.Common.Helper_Classes.Validators
{
    public class ABNValidator : IABNValidator
    {
        private static readonly int[] Weights = { 10, 1, 3, 5, 7, 9, 11, 13, 15, 17, 19 };

        /// <summary>
        /// The ABN check: subtract 1 from the first digit, weight the 11 digits, and the sum must be
        /// divisible by 89. Spaces are ignored.
        /// </summary>
        public bool IsValid(string abn)
        {
            var digits = (abn ?? "").Replace(" ", "");
            if (digits.Length != 11 || !digits.All(char.IsDigit)) return false;

            int sum = 0;
            for (int i = 0; i < 11; i++)
            {
                int d = digits[i] - '0';
                if (i == 0) d -= 1;
                sum += d * Weights[i];
            }
            return sum % 89 == 0;
        }
    }
}
