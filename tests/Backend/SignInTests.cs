/*
 * Tests for login, token refresh, sign-up and password reset, called through CylaNexAPI as the
 * hub's screens call it. The side effects are checked in AccountContext and in the registry-level
 * settings. Failed logins must leave the current account as it was. The password-reset test reads
 * the emailed code from the server's Outbox.
 */
using System.Linq;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Models.Requests;
using MELSAVEL.Common.Services;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.ViewModels;
using RestSharp;
using Xunit;
using Calls = MELSAVEL.Common.APICalls;

namespace MELSAVEL.Tests.Backend
{
    /// <summary>Login, token refresh, sign-up and password reset, through CylaNexAPI as the hub's screens call it.</summary>
    [Collection("Backend")]
    public class SignInTests
    {
        private readonly BackendFixture backend;
        public SignInTests(BackendFixture backend) { this.backend = backend; }

        /// <summary>
        /// One case has a wrong password with the right TAC; the other has the right password with
        /// TAC "000000". Both must fail.
        /// </summary>
        [Theory]
        [InlineData("wrongPass1", true)]
        [InlineData(BackendFixture.Password, false)]
        public void Login_RefusesWrongPasswordOrTac(string password, bool rightTac)
        {
            var (user, tac) = backend.SignUp();
            // AccountContext is shared by every test, so the check compares with whatever account
            // an earlier test left rather than a fixed value.
            var before = AccountContext.CurrentAccountKey;
            Assert.False(CylaNexAPI.Login(new LoginDetails { userName = user, TAC = rightTac ? tac : "000000" }, password, true));
            Assert.Equal(before, AccountContext.CurrentAccountKey);
        }

        [Fact]
        public void Login_RightPassword_StoresTheAccountAndItsTokens()
        {
            var user = backend.LoggedIn();
            Assert.Equal(user, AccountContext.CurrentAccountKey);
            Assert.False(string.IsNullOrEmpty(AccountContext.CurrentAccessToken));
            Assert.False(string.IsNullOrEmpty(AccountContext.CurrentRefreshToken));
            Assert.Contains(AccountContext.ListAll(), a => a.AccountKey == user);
        }

        [Fact]
        public void RememberMe_DecidesWhetherTheNextStartSignsInByItself()
        {
            // The finally block restores the flag, so later tests and the user's own setting keep
            // their value whatever happens here.
            var saved = PHLocalSettings.RegistryLevel.autoLogin;
            try
            {
                var (user, tac) = backend.SignUp();
                // The last argument is remember-me: false clears autoLogin, and LoggedIn, which
                // passes true, sets it again.
                Assert.True(CylaNexAPI.Login(new LoginDetails { userName = user, TAC = tac }, BackendFixture.Password, false));
                Assert.False(PHLocalSettings.RegistryLevel.autoLogin);
                backend.LoggedIn();
                Assert.True(PHLocalSettings.RegistryLevel.autoLogin);
            }
            finally { PHLocalSettings.RegistryLevel.autoLogin = saved; }
        }

        [Fact]
        public void RefreshToken_GivesNewTokens_AndTheOldOneNoLongerWorks()
        {
            var user = backend.LoggedIn();
            var oldRefresh = AccountContext.CurrentRefreshToken;
            var oldAccess = AccountContext.CurrentAccessToken;
            // A refresh replaces both the access token and the refresh token.
            Assert.True(CylaNexAPI.RefreshToken());
            Assert.NotEqual(oldRefresh, AccountContext.CurrentRefreshToken);
            Assert.NotEqual(oldAccess, AccountContext.CurrentAccessToken);

            // Putting the old refresh token back as the account's current one shows the server no
            // longer accepts it once it has been swapped.
            AccountContext.SaveAccount(user, AccountContext.CurrentChemistName, oldRefresh, true);
            Assert.False(CylaNexAPI.RefreshToken());
        }

        [Fact]
        public void SignUp_ThenLogIn_WithTheReturnedTac()
        {
            // As SignupViewModel: billing customer first, then the pharmacy from the mapped form.
            var chemist = new ChemistViewModel { userName = "newchem", chemistName = "New Chem", StaffName = "Ann", address = "2 High St", suburb = "Town", postcode = "3000", state = "VIC", phone = "0400000002", email = "new@example.com", billingEmail = "new@example.com" };
            // The form creates the billing customer first, so its id travels with the pharmacy
            // insert.
            chemist.stripeCusID = stripe.createStripeCus(chemist);
            Assert.False(string.IsNullOrEmpty(chemist.stripeCusID));
            var result = CylaNexAPI.Call<MELSAVEL.Common.Models.PHAPI.PHAPIResponse>(Method.Post, Calls.Register.Insert, "", chemist.Map<ChemistProfileDetails_Insert>(), BackendFixture.Password);
            Assert.True(result.Result);
            // A second insert with the same user name is refused.
            Assert.False(CylaNexAPI.Call<MELSAVEL.Common.Models.PHAPI.PHAPIResponse>(Method.Post, Calls.Register.Insert, "", chemist.Map<ChemistProfileDetails_Insert>(), BackendFixture.Password).Result);

            // The fixed user name works because the fixture starts a new server for each run; the
            // TAC is the one the insert returned.
            Assert.True(CylaNexAPI.Login(new LoginDetails { userName = "newchem", TAC = result.TAC }, BackendFixture.Password, false));
            // The chemist name stored at sign-up comes back with the login.
            Assert.Equal("New Chem", AccountContext.CurrentChemistName);
        }

        [Fact]
        public void PasswordReset_CodeByEmail_ThenNewPassword()
        {
            var (user, tac) = backend.SignUp();
            var email = user + "@example.com";
            // An email that belongs to no account gets no reset.
            Assert.False(CylaNexAPI.Call(Method.Post, Calls.Password.Reset, "", new EmailCodeRequest { email = "nobody@example.com" }).Result);
            Assert.True(CylaNexAPI.Call(Method.Post, Calls.Password.Reset, "", new EmailCodeRequest { email = email }).Result);
            // The code is the last word of the latest message sent to this address.
            var code = backend.Server.Outbox.Last(m => m.To == email).Text.Split(' ').Last();

            // A wrong code is refused, and the password stays unchanged until the right code is
            // given.
            Assert.False(CylaNexAPI.Call(Method.Post, Calls.Password.ValidateToken, "", new PasswordUpdate { email = email, token = "999999x" }, "Newpass22").Result);
            Assert.True(CylaNexAPI.Call(Method.Post, Calls.Password.ValidateToken, "", new PasswordUpdate { email = email, token = code }, "Newpass22").Result);

            var login = new LoginDetails { userName = user, TAC = tac };
            // After the reset only the new password logs in; the TAC is unchanged.
            Assert.False(CylaNexAPI.Login(login, BackendFixture.Password, false));
            Assert.True(CylaNexAPI.Login(login, "Newpass22", false));
        }
    }
}
