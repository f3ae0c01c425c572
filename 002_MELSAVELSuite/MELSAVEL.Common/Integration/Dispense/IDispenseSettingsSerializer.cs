/*
 * Turns dispense site settings into JSON text and back; reading needs the concrete settings type
 * to build.
 */
using System;

namespace MELSAVEL.Common.Integration.Dispense
{
    public interface IDispenseSettingsSerializer
    {
        string SerializeSIteSettings(IDispenseSiteSettings siteSettings);
        IDispenseSiteSettings DeserializeSiteSettings(string siteSettingsJson, Type siteSettingsType);
    }
}
