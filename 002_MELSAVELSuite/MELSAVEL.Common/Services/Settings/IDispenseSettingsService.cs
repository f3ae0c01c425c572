using MELSAVEL.Common.Integration.Dispense;
using MELSAVEL.Common.Models.Dispense;

namespace MELSAVEL.Common.Services.Settings
{
    /// <summary>
    /// Saves the chemist's dispense type and site settings on the backend.
    /// </summary>
    public interface IDispenseSettingsService
    {
        UpdateDispenseSettingsResponse UpdateChemistSiteSettings(DispenseProviderIDs dispenseProviderID, string siteSettingsJson);
    }
}
