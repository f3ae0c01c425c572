// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace MELSAVEL.Common.Services
{
    using MELSAVEL.Common.Models;
    using MELSAVEL.Common.Models.PHAPI;
    public static class URLOpener { public static void Open(string urlOrPath) { throw null; } }
    public static class CylaNexAPI
    {
        public static bool Login(LoginDetails details, string password, bool autoLogin) { throw null; }
        public static bool MultiStoreLogin(LoginDetails details, string password) { throw null; }
        public static bool RefreshToken() { throw null; }
        public static PHAPIResponse Call(RestSharp.Method method, string endpoint, string parameter, object body, string password = null) { throw null; }
        public static T Call<T>(RestSharp.Method method, string endpoint, string parameter, object body, string password = null) { throw null; }
    }
    public static class UpdaterService {
        public static Func<string, bool> AskUser { get; set; }   // seam: set by the hub (yes/no question to the user)
 public static void RunUpdateProcess(bool a, bool b = false, bool c = false) { throw null; } }
    public static class WebsocketService
    {
        public static bool IsConnected { get { throw null; } }
        public static event EventHandler<bool> ConnectionStatusChanged;
        public static event EventHandler<bool> EventReceived_ChemistSettingsUpdate;
        public static event EventHandler EventReceived_EvermedNotification;
        public static event Action<string, string> EventReceived;   // every socket event: (event name, JSON payload), for the modules' event services
        public static Task StartSocketIOListenerAsync() { throw null; }
        public static Task RestartSocketIOListenerAsync() { throw null; }
    }
}

namespace MELSAVEL.Common.APICalls
{
    public static class License { public const string Update = null; public const string Delete = null; }
    public static class Chemist
    {
        public const string GetDispenseSystemSecurity = null;
        public const string UpdateChemistDispenseSiteSettings = null;
        public const string ProfileSettings = null;
        public const string GetDedicatedNumber = null;
        public const string InsertQuda = null;
        public const string InsertWebbit = null;
        public const string InsertChemistMediDrop = null;
    }
    public static class Stripe_PHCommon { public const string GetSubscriptions = null; public const string GetReferences = null; }
    public static class Register { public const string Insert = null; }
    public static class Password { public const string ValidateToken = null; public const string Reset = null; }
    public static class StaffCalls { public const string GetList = null; public const string CheckReferralCode = null; }
    public static class Search_Quda { public const string ScriptNumberSearch = null; }
}

namespace MELSAVEL.Common.Models
{
    public class Staff
    {
        public int? staffID { get; }
        public string staffName { get; }
        public string staffPhone { get; }
        public string referralCode { get; }
    }
    public class LoadingPhrase { public string PhraseText { get; set; } }
    public class LoginDetails { public string userName { get; set; } public string TAC { get; set; } }
    public class TerminalDetails
    {
        public string compName { get; set; }
        public string MAC { get; set; }
        public string version { get; set; }
        public double ScreenHeight { get; set; }
        public double ScreenWidth { get; set; }
    }
    public class DispenseSystems
    {
        public string dbUser { get; }
        public string dbPass { get; }
        public string dbTestPass { get; }
        public string serviceSettingsJson { get; }
    }
    public class DeregisterTerminal { public string MAC { get; set; } }
    public class APICallResult { public bool result { get; } }
    public class ScriptData   // name free (return type of DispenseQueries.GetScriptData)
    {
        public int? DispenseCustomerID { get; }
        public string itemName { get; }
        public decimal ItemPrice { get; }
        public string firstName { get; }
        public string lastName { get; }
        public string scriptNumber { get; }
    }
}

namespace MELSAVEL.Common.Model
{
    public class AppResponse { public ResponseStatusEnum status { get; } }
    public enum ResponseStatusEnum { Success }
}

namespace MELSAVEL.Common.Models.PHAPI
{
    public class PHAPIResponse { public bool Result { get; } public string TAC { get; } }
}

namespace MELSAVEL.Common.Models.Requests
{
    using MELSAVEL.Common.Enums;
    public class PasswordUpdate { public string email { get; set; } public string token { get; set; } }
    public class EmailCodeRequest { public string email { get; set; } }
    public class ChemistProfileDetails_Insert { }
    public class ChemistProfileDetails_Update { }
    public class ChemistVerifiedAddress_Update
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string GooglePlaceID { get; set; }
        public string VerifiedFullAddress { get; set; }
    }
    public class AppInfoRequest { public AppNames AppID { get; set; } public string StaffName { get; set; } }
    public class HaloPaySetupRequest
    {
        public string ABN { get; set; }
        public string StaffName { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
    }
}

namespace MELSAVEL.Common.Models.Stripe
{
    public class StripeSubscription { public StripePlan plan { get; } public bool PHActiveStatus { get; } }
    public class StripePlan { public string product { get; } }   // name free
    public class StripeCoupon { public string id { get; } public string name { get; } public double? percent_off { get; } }
    public class StripeCustomer { }
    public enum StripeSubscriptionInterval { month, year }
}

namespace MELSAVEL.Common.SharedUI
{
    using MELSAVEL.Common.Enums;
    using MELSAVEL.Common.Models;
    using MELSAVEL.Common.SharedUI.ViewModels;
    public static class AutofacInitializer { public static void Initialize(global::Autofac.ContainerBuilder builder) { throw null; } }
    public static class SharedUIAutoMapper { public static T Map<T>(object source) { throw null; } }
    public static class CustomerService
    {
        public static CustomerViewModel InsertOrUpdatePHFromDispenseID(int? dispenseCustomerID, bool a, bool b, bool c) { throw null; }
    }
}

namespace MELSAVEL.Common.SharedUI.Classes
{
    using MELSAVEL.Common.Models;
    public static class StaffServices
    {
        public static Func<Staff> StaffPrompt { get; set; }   // seam: set by the hub to show the staff-code prompt
        public static Staff ValidateStaffCode(string code, bool flag) { throw null; }
        public static Staff GetStaffLogin() { throw null; }
        public static void RefreshLocalStaffList() { throw null; }
    }
    public static class PermaStaff { public static Staff Staff { get; set; } }
}

namespace MELSAVEL.Common.SharedUI.HelperClasses
{
    using MELSAVEL.Common.Models;
    using MELSAVEL.Common.Models.Requests;
    using MELSAVEL.Common.Models.Stripe;
    using MELSAVEL.Common.SharedUI.ViewModels;
    public static class ChemistServices
    {
        public static void RefreshChemistData(bool forceLoad = true) { throw null; }
        public static void AddressVerification(ChemistVerifiedAddress_Update request) { throw null; }
    }
    public static class AustralianStates { public static List<string> States { get { throw null; } } }
    public static class LoadingPhraseHelper
    {
        public static void UpsertLoadingPhrases() { throw null; }
        public static List<LoadingPhrase> LoadLoadingPhrasesFromFile() { throw null; }
    }
    public static class Utility { public static System.Net.NetworkInformation.PhysicalAddress GetMacAddress() { throw null; } }   // (*) second "Utility"
    public static class stripe
    {
        public static void openBillingURL() { throw null; }
        public static StripeCoupon checkCouponExists(string couponName) { throw null; }
        public static bool checkPaymentMethod() { throw null; }
        public static string getInitialStripeURL() { throw null; }
        public static List<StripePriceViewModel> getProductPrices(int appId) { throw null; }
        public static bool CreateSubscription(string priceID, StripeCoupon coupon, bool isTrial) { throw null; }
        public static bool CreateSMSSubscription() { throw null; }
        public static string createStripeCus(ChemistViewModel chemist) { throw null; }
    }
    public static class MappingExtensions  // holder name free
    {
        public static T Map<T>(this object source) { throw null; }
    }
}

namespace MELSAVEL.Common.SharedUI.Services
{
    using MELSAVEL.Common.Enums;
    using MELSAVEL.Common.Models;
    using MELSAVEL.Common.Models.Requests;
    using MELSAVEL.Common.SharedUI.Models.LRNRX.LRNRX_Responses;
    public static class ApiService
    {
        public static T Select<T>(RestSharp.Method method, string endpoint, string parameter = "", object body = null, string a = "", string b = "", string c = "") { throw null; }
        public static APICallResult Update(string endpoint, object body) { throw null; }
    }
    public static class PingService
    {
        public static bool RequestReviewLink(int? staffID) { throw null; }
        public static void DedicatedNumberCancel(int? staffID) { throw null; }
        public static void RequestAppInfo(AppInfoRequest request) { throw null; }
        public static bool HaloPaySetup(HaloPaySetupRequest request) { throw null; }
    }
    public static class PhlinkService { public static string CreateGoogleReviewLink() { throw null; } }
    public static class HalaxyService { public static void InsertPatient(int customerID, string medicareCardNo, string medicareReference) { throw null; } }
    public static class LRNRXService
    {
        public static List<LRNRXCourseResponse> GetCourses() { throw null; }
        public static List<LRNRXModuleResponse> GetModules() { throw null; }
        public static List<LRNRXModuleItemResponse> GetModuleItems() { throw null; }
        public static List<LRNRXStaffProgressResponse> GetCourseProgress() { throw null; }
        public static void SendStaffSetupMessages(List<int> staffIDs, string sentBy = null) { throw null; }
    }
    public static class MediDropOnboardingIntegration { public static void RaiseMediDropSubscribed() { throw null; } }
}

namespace MELSAVEL.Common.SharedUI.Models
{
    using MELSAVEL.Common.SharedUI.ViewModels;
    public class TransactionItem_Temp { public string name { get; set; } public decimal price { get; set; } public int quantity { get; set; } }
}

namespace MELSAVEL.Common.SharedUI.Models.EventModels
{
    public class TransactionEventData { public int TransactionID { get; } }
    public class ContactModel
    {
        public int? CustomerID { get; }
        public string Phone { get; }
        public string FirstName { get; }
        public string LastName { get; }
    }
    public class HubMedSupportEventData { public string ThreadID { get; } }
}

namespace MELSAVEL.Common.SharedUI.Models.LRNRX.LRNRX_Responses
{
    using MELSAVEL.Common.Enums;
    using MELSAVEL.Common.Enums.LRNRX;
    public class LRNRXCourseResponse { public int LRNRXID { get; } public AppNames AppID { get; } }
    public class LRNRXModuleResponse { public int LRNRXID { get; } public int CourseLRNRXID { get; } public bool IsCore { get; } public string Title { get; } }
    public class LRNRXModuleItemResponse { public int LRNRXID { get; } public int ModuleLRNRXID { get; } public ModuleItemType Type { get; } public string Title { get; } }
    public class LRNRXStaffProgressResponse { public string staffName { get; } public List<LRNRXCourseProgressResponse> courses { get; set; } }
    public class LRNRXCourseProgressResponse
    {
        public int LRNRXID { get; set; }
        public List<LRNRXModuleProgressResponse> modules { get; set; }
        public double GetProgress(List<LRNRXModuleResponse> modules) { throw null; }
    }
    public class LRNRXModuleProgressResponse { public int LRNRXID { get; set; } public double Progress { get; } public List<LRNRXModuleItemProgressResponse> moduleItems { get; set; } }
    public class LRNRXModuleItemProgressResponse { public int LRNRXID { get; set; } public double Progress { get; set; } public ModuleItemType Type { get; set; } }
}

namespace MELSAVEL.Common.SharedUI.ViewModels
{
    using MELSAVEL.Common.Enums;
    using MELSAVEL.Common.Models.Stripe;
    public class CustomerViewModel
    {
        public int? CustomerID { get; set; }
        public string Phone { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MedicareCardNo { get; }
        public string MedicareReference { get; }
    }
    public class StaffViewModel
    {
        public int? staffID { get; }
        public string staffName { get; }
        public string staffPhone { get; }
        public bool isSelected { get; set; }
        public int? LRNRXID { get; }
    }
    public class StripePriceViewModel
    {
        public StripeSubscriptionInterval interval { get; }
        public decimal calculatedAmount { get; set; }
        public string priceName { get; }
        public decimal priceDefaultValue { get; }
        public long unit_amount { get; }
        public string priceID { get; }
    }
    public class ChemistViewModel
    {
        public string email { get; set; }
        public string billingEmail { get; set; }
        public string StaffName { get; set; }
        public string stripeCusID { get; set; }
        public string userName { get; }
        public string chemistName { get; }
        public string address { get; }
        public string suburb { get; }
        public string postcode { get; }
        public string phone { get; }
        public string state { get; }
    }
}

namespace MELSAVEL.Common.SharedUI.ViewModels.Settings
{
    using MELSAVEL.Common.Enums;
    public class ChemistProfileViewModel
    {
        public ThemeEnum theme { get; set; }
        public int NotificationWaitTime { get; set; }
        public bool allowSMSResponse { get; set; }
        public string GooglePlaceID { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string VerifiedFullAddress { get; set; }
        public string GoogleReviewLink { get; set; }
        public string chemistName { get; }
        public string email { get; set; }
        public string phone { get; set; }
        public string address { get; }
        public string suburb { get; }
        public string postcode { get; }
        public string state { get; }
        public string chemSMSName { get; }
    }
}

namespace MELSAVEL.Common.SharedUI.Events
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.SharedUI.Extensions
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.SharedUI.Models.Reputation
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.SharedUI.Services.PopMessages
{
internal static class _NamespaceAnchor { }
}
