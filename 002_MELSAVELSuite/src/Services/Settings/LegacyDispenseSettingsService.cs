/*
 * Saves a chemist's dispense site settings through the API. It wraps the provider ID and the
 * settings JSON in a request, sends it with ApiService.Update, and turns the outcome into an
 * UpdateDispenseSettingsResponse. A false result gives a save failure, any exception gives a
 * server-error failure, and anything else gives success.
 */
using MELSAVEL.Common.Integration.Dispense;
using MELSAVEL.Common.Models.Dispense;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.SharedUI.Services;

namespace MELSAVEL.Suite.Services.Settings
{
    internal class LegacyDispenseSettingsService : IDispenseSettingsService
    {
        UpdateDispenseSettingsResponse IDispenseSettingsService.UpdateChemistSiteSettings(DispenseProviderIDs dispenseProviderID, string siteSettingsJson)
        {
            // The provider enum is sent as its underlying integer.
            var request = new UpdateDispenseSettingsRequest
            {
                DispenseType = (int)dispenseProviderID,
                DispenseSiteSettingsJson = siteSettingsJson
            };

            try
            {
                var result = ApiService.Update(Chemist.UpdateChemistDispenseSiteSettings, request);

                if (!result.result)
                {
                    return UpdateDispenseSettingsResponse.Failure("Integration info failed to save.");
                }

                return UpdateDispenseSettingsResponse.Success();
            }
            catch
            {
                return UpdateDispenseSettingsResponse.Failure("Failed to save changes due to a server error.");
            }
        }
    }
}
