using Newtonsoft.Json;
using System;

namespace MELSAVEL.Common.Integration.Dispense
{
    /// <summary>
    /// Site settings travel to and from the backend as plain JSON of the provider's settings class.
    /// </summary>
    public class DispenseSettingsSerializer : IDispenseSettingsSerializer
    {
        public string SerializeSIteSettings(IDispenseSiteSettings siteSettings) => JsonConvert.SerializeObject(siteSettings);

        public IDispenseSiteSettings DeserializeSiteSettings(string siteSettingsJson, Type siteSettingsType) =>
            (IDispenseSiteSettings)JsonConvert.DeserializeObject(siteSettingsJson, siteSettingsType);
    }
}
