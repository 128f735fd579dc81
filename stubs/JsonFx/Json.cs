// Replaces JsonFx (JsonFx.Json): reading and writing JSON, handed on to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JsonFx.Json
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }
    }

    /// <summary>
    /// Writes enums by name, as JsonFx does.
    /// </summary>
    public static class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, new StringEnumConverter());
        }
    }
}
