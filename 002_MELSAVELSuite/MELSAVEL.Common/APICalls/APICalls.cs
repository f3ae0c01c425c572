/*
 * Collects the backend's relative endpoint paths as string constants, one static class per backend
 * area, each value being the area name, a slash and the action. Because they are const, each value
 * is compiled into every assembly that reads it, so a changed path takes effect only after those
 * assemblies are rebuilt. Callers qualify a constant with its class, since many members share
 * names across classes.
 */
namespace MELSAVEL.Common.APICalls
{
    // Endpoint names of the hub's backend, relative to the base address (registry value ApiBaseUrl).
    public static class AuthCalls
    {
        public const string Login = "Auth/Login";
        public const string Refresh = "Auth/Refresh";
    }

    /// <summary>
    /// License, Chemist, Register and Password have no Calls suffix, so a caller that imports
    /// another type with the same name must qualify these.
    /// </summary>
    public static class License
    {
        public const string Update = "License/Update";
        public const string Delete = "License/Delete";
    }

    public static class Chemist
    {
        public const string GetChemistData = "Chemist/GetChemistData";
        public const string AddressVerification = "Chemist/AddressVerification";
        public const string GetDispenseSystemSecurity = "Chemist/GetDispenseSystemSecurity";
        public const string UpdateChemistDispenseSiteSettings = "Chemist/UpdateChemistDispenseSiteSettings";
        public const string ProfileSettings = "Chemist/ProfileSettings";
        public const string GetDedicatedNumber = "Chemist/GetDedicatedNumber";
        public const string InsertQuda = "Chemist/InsertQuda";
        public const string InsertWebbit = "Chemist/InsertWebbit";
        public const string InsertChemistMediDrop = "Chemist/InsertChemistMediDrop";
        public const string LoadingPhrases = "Chemist/LoadingPhrases";
        public const string SendEmailCode = "Chemist/SendEmailCode";
        public const string ValidateEmail = "Chemist/ValidateEmail";
    }

    /// <summary>
    /// Every path here begins with Stripe/; the class name itself is not part of any path.
    /// </summary>
    public static class Stripe_PHCommon
    {
        public const string GetSubscriptions = "Stripe/GetSubscriptions";
        public const string GetReferences = "Stripe/GetReferences";
        public const string CreateCustomer = "Stripe/CreateCustomer";
        public const string GetCoupon = "Stripe/GetCoupon";
        public const string HasPaymentMethod = "Stripe/HasPaymentMethod";
        public const string GetBillingURL = "Stripe/GetBillingURL";
        public const string GetInitialURL = "Stripe/GetInitialURL";
        public const string GetPrices = "Stripe/GetPrices";
        public const string CreateSubscription = "Stripe/CreateSubscription";
        public const string CreateSMSSubscription = "Stripe/CreateSMSSubscription";
    }

    public static class Register
    {
        public const string Insert = "Register/Insert";
    }

    public static class Password
    {
        public const string ValidateToken = "Password/ValidateToken";
        public const string Reset = "Password/Reset";
    }

    public static class StaffCalls
    {
        public const string GetList = "Staff/GetList";
        public const string CheckReferralCode = "Staff/CheckReferralCode";
        public const string ValidateStaffCode = "Staff/ValidateStaffCode";
        public const string Save = "Staff/Save";
    }

    /// <summary>
    /// Search_Quda and QudaCalls both address the Quda area; the script number search sits in this
    /// separate class, so it is reached as Search_Quda.ScriptNumberSearch.
    /// </summary>
    public static class Search_Quda
    {
        public const string ScriptNumberSearch = "Quda/ScriptNumberSearch";
    }

    public static class QudaCalls
    {
        /// <summary>
        /// QudaCalls, WebbitCalls, HaloTextCalls, HaloPayCalls, ZephyrClaimsCalls and MediDropCalls
        /// each define Settings; only the class prefix tells those six paths apart.
        /// </summary>
        public const string Settings = "Quda/Settings";
        public const string Orders = "Quda/Orders";
        public const string SpeedScanSMS = "Quda/SpeedScanSMS";
    }

    public static class WebbitCalls
    {
        public const string Settings = "Webbit/Settings";
        public const string Packs = "Webbit/Packs";
    }

    public static class HaloTextCalls
    {
        public const string Settings = "HaloText/Settings";
        public const string Conversations = "HaloText/Conversations";
        public const string Messages = "HaloText/Messages";
    }

    public static class HaloPayCalls
    {
        public const string Status = "HaloPay/Status";
        public const string Settings = "HaloPay/Settings";
        /// <summary>
        /// Transactions and Transaction differ only by the final s, so picking the wrong constant
        /// calls the other action without any compile error.
        /// </summary>
        public const string Transactions = "HaloPay/Transactions";
        public const string Transaction = "HaloPay/Transaction";
        public const string NewRequest = "HaloPay/NewRequest";
    }

    public static class DocLinkCalls
    {
        public const string Warnings = "DocLink/Warnings";
        public const string Requests = "DocLink/Requests";
        public const string AppointmentLog = "DocLink/AppointmentLog";
    }

    public static class ZephyrClaimsCalls
    {
        public const string Settings = "ZephyrClaims/Settings";
        public const string Claims = "ZephyrClaims/Claims";
    }

    public static class MediDropCalls
    {
        public const string Settings = "MediDrop/Settings";
    }

    public static class ChemLinkCalls
    {
        /// <summary>
        /// ChemLinkCalls.Messages and HaloTextCalls.Messages share a member name but point to
        /// different areas.
        /// </summary>
        public const string Messages = "ChemLink/Messages";
    }

    public static class CustomerCalls
    {
        public const string InsertOrUpdateFromDispense = "Customer/InsertOrUpdateFromDispense";
        public const string Search = "Customer/Search";
        public const string Update = "Customer/Update";
    }

    public static class AddressCalls
    {
        public const string Search = "Address/Search";
    }

    public static class PingCalls
    {
        public const string RequestReviewLink = "Ping/RequestReviewLink";
        public const string DedicatedNumberCancel = "Ping/DedicatedNumberCancel";
        public const string RequestAppInfo = "Ping/RequestAppInfo";
        public const string HaloPaySetup = "Ping/HaloPaySetup";
    }

    public static class PhlinkCalls
    {
        public const string CreateGoogleReviewLink = "Phlink/CreateGoogleReviewLink";
    }

    public static class HalaxyCalls
    {
        public const string InsertPatient = "Halaxy/InsertPatient";
    }

    public static class LRNRXCalls
    {
        public const string GetCourses = "LRNRX/GetCourses";
        public const string GetModules = "LRNRX/GetModules";
        public const string GetModuleItems = "LRNRX/GetModuleItems";
        public const string GetCourseProgress = "LRNRX/GetCourseProgress";
        public const string SendStaffSetupMessages = "LRNRX/SendStaffSetupMessages";
    }

    /// <summary>
    /// The class is UpdateCalls but its paths use the plural Updates area, so the path text, not
    /// the class name, must match the backend route.
    /// </summary>
    public static class UpdateCalls
    {
        public const string Latest = "Updates/Latest";
        public const string Download = "Updates/Download";
    }
}
