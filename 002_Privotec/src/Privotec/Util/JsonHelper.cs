using System;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Privotec.Util
{
    /// <summary>
    /// JSON over System.Text.Json: strings, files and elements.
    /// </summary>
    public static class JsonHelper
    {
        private static readonly JsonSerializerOptions _unescaped = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static T DeserializeObjectByString<T>(string json, JsonSerializerOptions options = null)
        {
            return string.IsNullOrEmpty(json) ? default : JsonSerializer.Deserialize<T>(json, options);
        }

        /// <summary>
        /// Fills obj from strJson; false (and obj unchanged) when the text is not JSON of T. The
        /// widget, business and message name the caller in the log.
        /// </summary>
        public static bool DeserializeObject<T>(string strJson, ref T obj, string widgetName, string business, string message, JsonSerializerOptions options)
        {
            try
            {
                obj = JsonSerializer.Deserialize<T>(strJson, options);
                return true;
            }
            catch (Exception ex) when (ex is JsonException || ex is ArgumentNullException || ex is NotSupportedException)
            {
                Privotec.Core.Protocols.Logger.Error($"{widgetName} {business} {message}: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Reads obj from strJson; false (obj default) when the text is empty, not JSON of T, or null.
        /// </summary>
        public static bool DeserializeObject<T>(string strJson, out T obj)
        {
            obj = default;
            return !string.IsNullOrEmpty(strJson) && DeserializeObject(strJson, ref obj, null, null, null, null) && obj != null;
        }

        public static string SerializeObjectByModel(object t)
        {
            return JsonSerializer.Serialize(t);
        }

        public static string SerializeUnescaped(object value)
        {
            return JsonSerializer.Serialize(value, _unescaped);
        }

        public static void SaveJsonFile<T>(T obj, string filePath) where T : new()
        {
            var directory = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            File.WriteAllText(filePath, JsonSerializer.Serialize(obj, _unescaped));
        }

        /// <summary>
        /// Reads T from a file; on failure isSuccess is false and the result is null, or a new T
        /// when createInstanceOnFail.
        /// </summary>
        public static T ReadJsonFileData<T>(string path, out bool isSuccess, bool createInstanceOnFail) where T : class, new()
        {
            try
            {
                var result = JsonSerializer.Deserialize<T>(File.ReadAllText(path));
                isSuccess = result != null;
                return result ?? (createInstanceOnFail ? new T() : null);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is JsonException)
            {
                isSuccess = false;
                return createInstanceOnFail ? new T() : null;
            }
        }

        /// <summary>
        /// The value of a property as text: a string as it is, anything else as its JSON.
        /// </summary>
        public static string CovertJsonToString(JsonProperty item)
        {
            return item.Value.ValueKind == JsonValueKind.String ? item.Value.GetString() : item.Value.GetRawText();
        }
    }
}
