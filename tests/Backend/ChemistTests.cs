/*
 * Tests for the logged-in chemist's staff, profile data and billing, run against the fixture's
 * server through the same services the screens call. Each test first signs up and logs in a new
 * pharmacy, so the services' shared account state points at that account. It then saves data
 * through ApiService and reads it back, checking what reaches PHSettings.current and the
 * registry-level settings. Every class in the "Backend" collection shares one fixture and so one
 * server, and xUnit runs them one after another.
 */
using System.Collections.Generic;
using System.Linq;
using MELSAVEL.Common;
using MELSAVEL.Common.Enums;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.Models.Dispense;
using MELSAVEL.Common.Models.Requests;
using MELSAVEL.Common.Settings;
using MELSAVEL.Common.Models.Stripe;
using MELSAVEL.Common.SharedUI;
using MELSAVEL.Common.SharedUI.Classes;
using MELSAVEL.Common.SharedUI.HelperClasses;
using MELSAVEL.Common.SharedUI.Services;
using MELSAVEL.Common.SharedUI.ViewModels;
using RestSharp;
using Xunit;
using Calls = MELSAVEL.Common.APICalls;

namespace MELSAVEL.Tests.Backend
{
    /// <summary>The signed-in chemist's staff, data, and billing, through the services the screens call.</summary>
    [Collection("Backend")]
    public class ChemistTests
    {
        private readonly BackendFixture backend;
        public ChemistTests(BackendFixture backend) { this.backend = backend; }

        [Fact]
        public void StaffList_AndStaffCodeCheck()
        {
            // The sign-up behind LoggedIn already creates one staff member, so the lists below
            // count one more than the two saved here.
            backend.LoggedIn();
            Assert.True(ApiService.Update(Calls.StaffCalls.Save, new Staff { staffName = "Kim", staffPhone = "0400000003", staffCode = "1234" }).result);
            // Saved inactive; the active-only queries below must leave this one out.
            Assert.True(ApiService.Update(Calls.StaffCalls.Save, new Staff { staffName = "Lee", staffCode = "5678", active = false }).result);
            // The staff code is already in use, so the save is refused.
            Assert.False(ApiService.Update(Calls.StaffCalls.Save, new Staff { staffName = "Dup", staffCode = "1234" }).result);

            // As LRNRXBulkSignupViewModel: active staff, mapped to rows.
            var staff = ApiService.Select<List<Staff>>(Method.Get, Calls.StaffCalls.GetList, true.ToString(), null);
            var rows = SharedUIAutoMapper.Map<List<StaffViewModel>>(staff);
            // The active list holds the first saved staff member and the sign-up's own, sorted so
            // the order the server returns does not matter.
            Assert.Equal(new[] { "Kim", "Sam" }, rows.Select(r => r.staffName).OrderBy(n => n));
            // The list never carries staff codes back to the client.
            Assert.All(staff, s => Assert.Null(s.staffCode));
            // Passing false instead of true asks for every staff member, the inactive one
            // included, so three come back.
            Assert.Equal(3, ApiService.Select<List<Staff>>(Method.Get, Calls.StaffCalls.GetList, false.ToString(), null).Count);

            // A code resolves to its staff member only while that person is active: the unknown
            // code and the inactive one's code both give null.
            Assert.Equal("Kim", StaffServices.ValidateStaffCode("1234", true)?.staffName);
            Assert.Null(StaffServices.ValidateStaffCode("0000", true));
            Assert.Null(StaffServices.ValidateStaffCode("5678", true));

            // Emptying the local list first shows that RefreshLocalStaffList refills it from the
            // server, with the two active staff.
            PHSettings.current.staffData = new List<Staff>();
            StaffServices.RefreshLocalStaffList();
            Assert.Equal(2, PHSettings.current.staffData.Count);
        }

        [Fact]
        public void RefreshChemistData_FillsPHSettingsCurrent()
        {
            var user = backend.LoggedIn();
            Assert.True(ApiService.Update(Calls.Chemist.UpdateChemistDispenseSiteSettings, new UpdateDispenseSettingsRequest { DispenseType = 3, DispenseSiteSettingsJson = "{\"Server\":\"db1\"}" }).result);
            // The dispense login is set straight on the server's record for this user, because no
            // save call is used for it here.
            backend.Server.Chemist(user).DispenseLogin = new Newtonsoft.Json.Linq.JObject { ["dbUser"] = "disp", ["dbPass"] = "secret" };
            Assert.True(ApiService.Update(Calls.Chemist.ProfileSettings, new ChemistProfileDetails_Update { theme = ThemeEnum.Christmas }).result);   // as the profile page saves it
            // Clearing current makes RefreshChemistData build a new one rather than update an old
            // one.
            PHSettings.current = null;
            ChemistServices.LoadDispenseLogin = MELSAVEL.Suite.HelperClasses.SuiteClasses.getDispenseConfigs;   // as App wires it

            ChemistServices.RefreshChemistData();

            var current = PHSettings.current;
            Assert.False(current.chemistProfile.emailValidated);
            Assert.Equal("Sam", Assert.Single(current.staffData).staffName);
            // Type 3, saved at the start, comes back as the enum value.
            Assert.Equal(3, (int)current.dispenseConnectionInfo.dispenseType);
            Assert.Equal("{\"Server\":\"db1\"}", current.dispenseConnectionInfo.dispenseServiceSettingsJson);
            // These fields come through LoadDispenseLogin, wired above, from the record set
            // directly on the server.
            Assert.Equal("disp", current.dispenseConnectionInfo.CurrentLoginDetails.dbUser);
            Assert.Equal("secret", current.dispenseConnectionInfo.CurrentLoginDetails.dbPass);
            // The saved theme lands in the registry-level setting, not only in PHSettings.current.
            Assert.Equal(ThemeEnum.Christmas, PHLocalSettings.RegistryLevel.Theme);
        }

        [Fact]
        public void Subscriptions_AnswerUnpaid_UntilTheTestGivesAPaymentMethod()
        {
            var user = backend.LoggedIn();
            // A new account has no subscriptions and no payment method, so every purchase below is
            // refused.
            Assert.Empty(ApiService.Select<List<StripeSubscription>>(Method.Get, Calls.Stripe_PHCommon.GetSubscriptions));
            Assert.False(stripe.checkPaymentMethod());
            var yearly = stripe.getProductPrices(2).Single(p => p.interval == StripeSubscriptionInterval.year);
            Assert.False(stripe.CreateSubscription(yearly.priceID, stripe.checkCouponExists("YearlySub"), true));
            Assert.False(stripe.CreateSMSSubscription());
            // Without an SMS subscription there is no dedicated number and the call yields null.
            Assert.Null(ApiService.Select<Dictionary<string, string>>(Method.Get, Calls.Chemist.GetDedicatedNumber));

            // With a payment method on the server record, the same yearly price now subscribes,
            // even without the coupon.
            backend.Server.SetPaymentMethod(user, true);
            Assert.True(stripe.CreateSubscription(yearly.priceID, null, false));
            var sub = Assert.Single(ApiService.Select<List<StripeSubscription>>(Method.Get, Calls.Stripe_PHCommon.GetSubscriptions));
            Assert.True(sub.PHActiveStatus);
            Assert.Equal("prod_quda", sub.plan.product);
        }
    }
}
