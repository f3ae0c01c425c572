namespace MELSAVEL.Common.Models.Dispense
{
    /// <summary>
    /// Body of Chemist.UpdateChemistDispenseSiteSettings: the provider as its integer value and its
    /// site settings as JSON.
    /// </summary>
    public class UpdateDispenseSettingsRequest
    {
        public int DispenseType { get; set; }
        public string DispenseSiteSettingsJson { get; set; }
    }
}
