using System.Text.Json;
using System.Text.Json.Serialization;

namespace Privotec.Util
{
    /// <summary>
    /// JSON to objects, case-insensitive on property names.
    /// </summary>
    public class JsonParser
    {
        private static readonly JsonSerializerOptions _read = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        private static readonly JsonSerializerOptions _ignoreNull = new JsonSerializerOptions { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };

        public static JsonParser Instanse { get; } = new JsonParser();

        public T GetObjectClass<T>(string json) where T : class
        {
            return string.IsNullOrEmpty(json) ? null : JsonSerializer.Deserialize<T>(json, _read);
        }

        /// <summary>
        /// As GetObjectClass, but null instead of an exception when the text is not JSON of T.
        /// </summary>
        public T DeserializeToStr<T>(string json) where T : class
        {
            try
            {
                return GetObjectClass<T>(json);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public string Serialize(object value)
        {
            return JsonSerializer.Serialize(value);
        }

        public string SerializeIgnoreNull(object value)
        {
            return JsonSerializer.Serialize(value, _ignoreNull);
        }
    }
}
