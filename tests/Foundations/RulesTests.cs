/*
 * Checks the app's small validation helpers: email, phone and mobile, ABN, the password rules,
 * numbers-only input, enum descriptions and the one-letter code for each app. Each case calls a
 * helper directly and compares its result, so a failing row points to a single rule.
 */
using MELSAVEL.Common;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Helper_Classes;
using MELSAVEL.Common.Helper_Classes.Validators;
using MELSAVEL.Common.SharedUI.HelperClasses.VMUtilities;
using System;
using System.Linq;
using Xunit;

namespace MELSAVEL.Tests.Foundations
{
    public class RulesTests
    {
        /// <summary>
        /// The rejected cases are a missing top-level domain, a space, an empty local part and an
        /// empty string.
        /// </summary>
        [Theory]
        [InlineData("chemist@pharmacy.com.au", true)]
        [InlineData("a.b@c.io", true)]
        [InlineData("chemist@pharmacy", false)]
        [InlineData("chemist pharmacy@x.com", false)]
        [InlineData("@pharmacy.com", false)]
        [InlineData("", false)]
        public void Email(string email, bool valid) => Assert.Equal(valid, new EmailValidator().IsValid(email));

        [Fact]
        public void EmailNotRequiredAcceptsEmpty()
        {
            // With false as the second argument, an empty string passes, but a malformed value
            // such as "x@" still fails.
            Assert.True(new EmailValidator().IsValid("", false));
            Assert.False(new EmailValidator().IsValid("x@", false));
        }

        /// <summary>
        /// A landline counts as a phone number but not a mobile. A number starting with 05, and
        /// numbers of 9 or 11 digits, fail both checks.
        /// </summary>
        [Theory]
        [InlineData("0412 345 678", true, true)]
        [InlineData("+61412345678", true, true)]
        [InlineData("(02) 9876 5432", true, false)]
        [InlineData("0512345678", false, false)]
        [InlineData("041234567", false, false)]
        [InlineData("04123456789", false, false)]
        public void Phone(string phone, bool validPhone, bool validMobile)
        {
            Assert.Equal(validPhone, new PhoneValidator().IsValid(phone));
            Assert.Equal(validMobile, PhoneNumberValidation.IsValidMobileNumber(phone));
        }

        /// <summary>
        /// The first two rows show that spaces are ignored. Changing only the last digit makes the
        /// ABN fail, so more than length and digits is checked. Ten digits, or a letter, also fail.
        /// </summary>
        [Theory]
        [InlineData("51 824 753 556", true)]
        [InlineData("51824753556", true)]
        [InlineData("51 824 753 557", false)]
        [InlineData("5182475355", false)]
        [InlineData("5182475355A", false)]
        public void Abn(string abn, bool valid) => Assert.Equal(valid, new ABNValidator().IsValid(abn));

        /// <summary>
        /// Each rule is checked on its own, so "abc1" fails only the length and upper-case rules.
        /// </summary>
        [Theory]
        [InlineData("Abcdefg1", true, true, true, true)]
        [InlineData("abc1", false, false, true, true)]
        [InlineData("ABCDEFGH", true, true, false, false)]
        [InlineData("abcdefgh", true, false, true, false)]
        public void PasswordRules(string password, bool min8, bool upper, bool lower, bool number)
        {
            Assert.Equal(min8, Utility.HasMinimum8Chars(password));
            Assert.Equal(upper, Utility.HasUpperChar(password));
            Assert.Equal(lower, Utility.HasLowerChar(password));
            Assert.Equal(number, Utility.HasNumber(password));
        }

        [Theory]
        [InlineData("123", true)]
        [InlineData("12a", false)]
        public void NumbersOnlyInput(string text, bool allowed)
        {
            // Both numbers-only helpers must agree on every row.
            Assert.Equal(allowed, Utility.IsTextAllowed(text, "numbers"));
            Assert.Equal(allowed, text.IsAllNumbers());
        }

        [Fact]
        public void EnumDescriptionsRoundTripAndFallBackToNames()
        {
            Assert.Equal("Webbit Lite", AppNames.WebbitLite.GetDescription());
            Assert.Equal("Quda", AppNames.Quda.GetDescription());
            // ThemeEnum.None has the description "Default".
            Assert.Equal("Default", EnumUtilities.GetDescription(ThemeEnum.None));
            // Every AppNames member must come back from its own description, so no two members may
            // share one.
            foreach (var app in Enum.GetValues(typeof(AppNames)).Cast<AppNames>())
                Assert.Equal(app, EnumUtilities.GetEnumFromDescription<AppNames>(app.GetDescription()));
            // The plain member name also resolves.
            Assert.Equal(AppNames.ZephyrClaims, EnumUtilities.GetEnumFromDescription<AppNames>("ZephyrClaims"));
            // Text that matches neither a description nor a name throws ArgumentException.
            Assert.Throws<ArgumentException>(() => EnumUtilities.GetEnumFromDescription<AppNames>("Nope"));
        }

        [Fact]
        public void EachAppHasItsOwnLetter()
        {
            // None is left out because it has no letter and returns an empty string instead.
            var apps = Enum.GetValues(typeof(AppNames)).Cast<AppNames>().Where(a => a != AppNames.None).ToList();
            var letters = apps.Select(AppNameConverter.GetAppLetter).ToList();
            Assert.All(letters, l => Assert.Equal(1, l.Length));
            // The count of distinct letters equals the count of apps, so no two apps share a
            // letter.
            Assert.Equal(apps.Count, letters.Distinct().Count());
            Assert.Equal("", AppNameConverter.GetAppLetter(AppNames.None));
        }
    }
}
