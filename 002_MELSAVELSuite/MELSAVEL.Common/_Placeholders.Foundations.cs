// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace MELSAVEL.Common
{
    using MELSAVEL.Common.Enums;
    using MELSAVEL.Common.Integration.Dispense;
    using MELSAVEL.Common.Models;
    public static class PHSettings
    {
        public static PHSettingsData current { get; set; }
        public static AppNames displayedApp { get; set; }
        public static bool UseWebUI(AppNames app) { throw null; }
        public static bool UseWebUI_Settings { get; }
        public static bool QudaDisplayIcon { get; }
        public static bool DocLinkDisplayIcon { get; }
        public static bool HaloTextDisplayIcon { get; }
        public static bool HaloPayDisplayIcon { get; }
        public static bool WebbitDisplayIcon { get; }
        public static bool WebbitLiteDisplayIcon { get; }
        public static bool ZephyrDisplayIcon { get; }
        public static bool MediDropDisplayIcon { get; }
        public static bool HaloExpireDisplayIcon { get; }
        public static bool HaloHireDisplayIcon { get; }
        public static bool MedSyncDisplayIcon { get; }
        public static bool ChemLinkDisplayIcon { get; }
    }
    public class PHSettingsData
    {
        public ChemistProfile chemistProfile { get; }
        public DispenseConnectionInfo dispenseConnectionInfo { get; }
        public List<Staff> staffData { get; set; }
    }
    public class ChemistProfile
    {
        public PaymentProvider HaloPayProvider { get; }
        public bool UseCherub { get; }
        public bool UseWS { get; }
        public bool emailValidated { get; }
        public bool UseHalaxy { get; }
        public bool UseLRNRX { get; }
        public bool AllowHotfix { get; }
        public bool UseDocLink { get; }
        public bool IsManualInvoice { get; }
        public string SMSDedicatedNumber { get; set; }
        public string GooglePlaceID { get; }
    }
    public class DispenseConnectionInfo
    {
        public DispenseProviderIDs dispenseType { get; }
        public DispenseLoginDetails CurrentLoginDetails { get; }
        public string dispenseServiceSettingsJson { get; set; }
    }
    public class DispenseLoginDetails
    {
        public string dbUser { get; set; }
        public string dbPass { get; set; }
        public string dbTestPass { get; set; }
    }
    public class AppContext { }   // only named by an alias in TrayManager.cs
    public static class Utility
    {
        public static bool IsTextAllowed(string text, string rule) { throw null; }
        public static string SecureStringToPlainText(this SecureString value) { throw null; }
        public static bool IsNullOrEmpty(this SecureString value) { throw null; }
        public static bool IsAllNumbers(this string value) { throw null; }
        public static bool HasMinimum8Chars(string value) { throw null; }
        public static bool HasUpperChar(string value) { throw null; }
        public static bool HasLowerChar(string value) { throw null; }
        public static bool HasNumber(string value) { throw null; }
    }
    public class WrappedDateTime : MELSAVEL.Common.Interfaces.IDateTimeProvider { }
    public class TraceLogger { }
}

namespace MELSAVEL.Common.SMS
{
public interface ISMSProvider { }
}

namespace MELSAVEL.Common.Interfaces
{
    public interface IThemeLoader { void LoadTheme(); }
    public interface IDateTimeProvider { }
}

namespace MELSAVEL.Common.IoC
{
    public interface IServiceLocator { T Resolve<T>(); }
}

namespace MELSAVEL.IOC.Autofac
{
    public class AutofacServiceLocator
    {
        public static MELSAVEL.Common.IoC.IServiceLocator Instance { get { throw null; } }
        public static void Initialize(Action<global::Autofac.ContainerBuilder> register, System.Reflection.Assembly[] assemblies) { throw null; }
    }
}

namespace MELSAVEL.Common.Enums
{
    public enum AppNames { None, Hub, Quda, DocLink, HaloText, HaloPay, Webbit, WebbitLite, ZephyrClaims, MediDrop, HaloExpire, HaloHire, MedSync, ChemLink }
    public enum LoadingProcess { AuthenticatedLogin, ChemistDataRefresh, TerminalVerification, DispenseConnectionCheck, DAAConnectionCheck, WebbitDashboard, WebbitSync, QudaSettings, QudaDashboard, DocLinkSettings, HaloTextSettings, HaloPaySettings, ZephyrSettings, MediDropSettings, AppsLoaded, Completed }
    public enum ThemeEnum { None, Christmas, Easter }
    public enum PaymentProvider { None }
    public enum WebbitStartupMenu { }
    public enum InputBoxType { Text }
    public enum CherubSection { PHMain }
    public enum CustomerMultiSearchType { PHandDispense }
    public static class AppNameConverter
    {
        public static string GetAppLetter(AppNames app) { throw null; }
    }
    public static class AppNamesExtensions   // holder name free
    {
        public static bool IsActive(this AppNames app) { throw null; }
    }
}

namespace MELSAVEL.Common.Enums.DocLink_Enums
{
    public enum TerminalSettingsTab { None, LiveNotifcations, DataCollection, StartupOptions }
}

namespace MELSAVEL.Common.Enums.LRNRX
{
    public enum ModuleItemType { Lesson }
}

namespace MELSAVEL.Common.Settings
{
    using MELSAVEL.Common.Enums;
    public static class PHLocalSettings
    {
        public static RegistryLevelSettings RegistryLevel { get; }
        public static UserLevelSettings UserLevel { get; }
        public static bool DAAConnected { get; set; }
        public static bool dispenseConnected { get; set; }
    }
    public class RegistryLevelSettings   // name free
    {
        public string ApiBaseUrl { get; set; }   // the backend's base address (registry value ApiBaseUrl)
        public bool autoLogin { get; }
        public bool isLowRes { get; set; }
        public bool isDebug { get; }
        public bool isSandbox { get; }
        public string UpdateCode { get; set; }
        public AppNames StartupApp { get; set; }
        public WebbitStartupMenu StartupMenu { get; set; }
        public string Version { get; }
        public ThemeEnum Theme { get; }
        public string TAC { get; set; }
        public bool ManualUpdates { get; set; }
        public bool initConfig { get; set; }
        public bool showChangeLog { get; set; }
        public bool EnableLogging { get; set; }
        public bool ForceUpdate { get; }
        public event Action ForceUpdateChanged;
        public bool PopOutHaloPay { get; set; }
        public bool PopOutSMS { get; set; }
        public bool PopOutOrder { get; set; }
        public string A4Printer { get; set; }
        public string LabelPrinter { get; set; }
        public bool playAudio { get; set; }
        public bool speedScanOrder { get; set; }
        public bool speedScanSMS { get; set; }
        public bool SpeedScanPaid { get; set; }
        public bool ShowPrice { get; set; }
        public bool HaloPayNotifications { get; set; }
        public bool HaloTextNotifications { get; set; }
        public bool DocLinkConsultNotifications { get; set; }
        public bool ZephyrNotifications { get; set; }
        public bool MediDropNotifications { get; set; }
        public bool IsWebbitServer { get; set; }
        public bool AllowDemoReset { get; }
    }
    public class UserLevelSettings { public string validationToken { get; } }   // name free
    public static class RegistryConfig { public static void wipeLoginConfig(bool flag) { throw null; } }
}

namespace MELSAVEL.Common.ViewModels.Base
{
    public abstract class ViewModelBase : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected bool SetProperty<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) { throw null; }
        protected void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) { throw null; }
    }
}

namespace MELSAVEL.Common.ServiceHelpers.Logging
{
    public static class AppLogger
    {
        public static void Info(string message) { throw null; }
        public static void Warning(string message) { throw null; }
        public static void Error(string message) { throw null; }
    }
    public static class UpdLogger
    {
        public static void Info(string message) { throw null; }
        public static void Warning(string message) { throw null; }
    }
    public static class ExceptionLogger { public static void LogAndDisplay(Exception ex) { throw null; } }
    public static class ErrorLogger { public static void Log(LogType type, LoggerLevel level, string message) { throw null; } }
    public enum LogType { API }
    public enum LoggerLevel { Warning }
}

namespace MELSAVEL.Common.Services
{
    using MELSAVEL.Common.Models;
    using MELSAVEL.Common.Models.PHAPI;
    public static class AccountContext
    {
        public static string CurrentAccountKey { get { throw null; } }
        public static string CurrentChemistName { get { throw null; } }
        public static string CurrentRefreshToken { get { throw null; } }
        public static string CurrentAccessToken { get; set; }   // in memory only
        public static void SaveAccount(string accountKey, string chemistName, string refreshToken, bool persist) { throw null; }   // makes it the active account; persist = remember me
        public static List<MELSAVEL.Common.Services.SecureTokenService.AccountTokenRecord> ListAll() { throw null; }
        public static string GetDefaultKey() { throw null; }
        public static void SetDefaultByKey(string accountKey) { throw null; }
        public static void RemoveByKey(string accountKey) { throw null; }
        public static void SwitchActiveByKey(string accountKey) { throw null; }
        public static void InitializeFromStore() { throw null; }
    }
}

namespace MELSAVEL.Common.Services.SecureTokenService
{
    public class AccountTokenRecord
    {
        public string AccountKey { get; }
        public string ChemistName { get; }
        public DateTime LastUpdatedUtc { get; }
    }
}

namespace MELSAVEL.Common.Models.Validators
{
    public interface IEmailValidator { bool IsValid(string email, bool flag = true); }
    public interface IPhoneValidator { }
    public interface IABNValidator { bool IsValid(string abn); }
}

namespace MELSAVEL.Common.Helper_Classes.Validators
{
    public class EmailValidator : MELSAVEL.Common.Models.Validators.IEmailValidator { public bool IsValid(string email, bool flag = true) { throw null; } }
    public class PhoneValidator : MELSAVEL.Common.Models.Validators.IPhoneValidator { }
    public class ABNValidator : MELSAVEL.Common.Models.Validators.IABNValidator { public bool IsValid(string abn) { throw null; } }
}

namespace MELSAVEL.Common.Helper_Classes
{
    public static class EnumUtilities
    {
        public static string GetDescription<T>(this T value) where T : Enum { throw null; }
        public static T GetEnumFromDescription<T>(string description) where T : Enum { throw null; }
    }
}

namespace MELSAVEL.Common.SharedUI.HelperClasses.VMUtilities
{
    public static class PhoneNumberValidation { public static bool IsValidMobileNumber(string number) { throw null; } }
}

namespace MELSAVEL.Common.Algorithms
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.Constants
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.Function.EmailHelper
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.Helpers
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.PHCommon
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.PHWindowService
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.ServiceHelpers
{
public static class SafeShutdown { public static void Execute() { throw null; } }
}

namespace MELSAVEL.Common.UserControls
{
internal static class _NamespaceAnchor { }
}
