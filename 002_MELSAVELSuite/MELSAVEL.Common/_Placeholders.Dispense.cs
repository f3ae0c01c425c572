// PLACEHOLDERS (compile map, bodies throw): each type is replaced by its real file and removed from here.
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace MELSAVEL.Common.Services.Settings
{
    using MELSAVEL.Common.Integration.Dispense;
    using MELSAVEL.Common.Models.Dispense;
    public interface IDispenseSettingsService
    {
        UpdateDispenseSettingsResponse UpdateChemistSiteSettings(DispenseProviderIDs dispenseProviderID, string siteSettingsJson);
    }
}

namespace MELSAVEL.Common.Models.Dispense
{
    public class UpdateDispenseSettingsRequest { public int DispenseType { get; set; } public string DispenseSiteSettingsJson { get; set; } }
    public class UpdateDispenseSettingsResponse
    {
        public bool IsSuccessful { get; }
        public string Response { get; }
        public static UpdateDispenseSettingsResponse Success() { throw null; }
        public static UpdateDispenseSettingsResponse Failure(string message) { throw null; }
    }
}

namespace MELSAVEL.Common.Integration.Dispense
{
    public enum DispenseProviderIDs { None }
    public interface IDispenseProvider
    {
        DispenseProviderIDs DispenseProviderID { get; }
        IDispenseSiteSettings SiteSettings { get; }
        void UpdateSiteSettings(string siteSettingsJson);
    }
    public interface IDispenseSiteSettings { bool IsComplete { get; } }
    public interface IDispenseSettingsSerializer { string SerializeSIteSettings(IDispenseSiteSettings siteSettings); }
    public class DispenseSettingsSerializer : IDispenseSettingsSerializer { public string SerializeSIteSettings(IDispenseSiteSettings siteSettings) { throw null; } }
}

namespace MELSAVEL.Common.Integration.DAA
{
public class UnavailableDoseAidAPI { }
}

namespace MELSAVEL.Domain.EF
{
public class DbContextFactory : Mehdime.Entity.IDbContextFactory { }
}

namespace MELSAVEL.Dispense.Corum
{
public class CorumDispenseProvider { }
}

namespace MELSAVEL.Dispense.FredClassic
{
public class FredDispenseProvider { }
}

namespace MELSAVEL.Dispense.FredNext
{
public class FredNextDispenseProvider { }
}

namespace MELSAVEL.Dispense.MinfoLegacy
{
public class MinfoDispenseProvider { }
}

namespace MELSAVEL.Dispense.Posworks
{
public class PosworksDispenseProvider { }
}

namespace MELSAVEL.Dispense.ZDispense
{
public class ZDispenseProvider { }
}

namespace MELSAVEL.Common.SharedUI.HelperClasses.Dispense
{
    using MELSAVEL.Common.Models;
    public static class DispenseQueries
    {
        public static DispenseConnectionResult checkDispenseConnection() { throw null; }
        public static string FixDispenseScriptNumber(string scriptNumber) { throw null; }
        public static ScriptData GetScriptData(string scriptNumber, bool a, bool b) { throw null; }
    }
    public class DispenseConnectionResult { public bool? IsConnected_Dispense { get; } public bool? IsConnected_POS { get; } }   // name free
    public static class DAAQueries { public static bool checkDAAConnection() { throw null; } }
    public static class LegacyDispenseFactory
    {
        public static MELSAVEL.Common.Integration.Dispense.IDispenseProvider BuildCurrentDispenseProvider(MELSAVEL.Common.IoC.IServiceLocator locator, MELSAVEL.Common.Integration.Dispense.DispenseProviderIDs dispenseType) { throw null; }
    }
}

namespace MELSAVEL.Common.Integration
{
internal static class _NamespaceAnchor { }
}

namespace MELSAVEL.Common.Models.Integration
{
internal static class _NamespaceAnchor { }
}
