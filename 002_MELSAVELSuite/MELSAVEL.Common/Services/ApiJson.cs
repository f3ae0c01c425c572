/*
 * Holds the serializer settings that backend answers are read with. Null JSON values are skipped,
 * so properties keep their defaults, and a custom resolver makes properties with private or no
 * setters writable. Read returns default for empty or whitespace text instead of calling the
 * deserializer.
 */
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace MELSAVEL.Common.Services
{
    /// <summary>
    /// JSON settings of the backend client: answers are also read into members whose setter is
    /// private or missing (read-only settings models), through the setter or the backing field.
    /// </summary>
    internal static class ApiJson
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            NullValueHandling = NullValueHandling.Ignore
        };

        internal static T Read<T>(string json) => string.IsNullOrWhiteSpace(json) ? default : JsonConvert.DeserializeObject<T>(json, Settings);

        private class Resolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                // Properties that are already writable, and members that are not properties, come
                // back unchanged.
                if (property.Writable || !(member is PropertyInfo info)) return property;
                // A non-public setter, such as the internal ones on AccountTokenRecord, is used as
                // is.
                if (info.GetSetMethod(true) != null)
                    property.Writable = true;
                else
                {
                    // A get-only auto-property has no setter, so its hidden backing field, named
                    // <Name>k__BackingField, is read and set directly.
                    var field = info.DeclaringType.GetField($"<{info.Name}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic);
                    // A get-only property with a computed body has no such field and stays
                    // read-only.
                    if (field == null) return property;
                    property.ValueProvider = new ReflectionValueProvider(field);
                    property.Writable = true;
                }
                return property;
            }
        }
    }
}
