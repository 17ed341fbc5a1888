/*
 * Forwards each IJsonHelper call unchanged to a static helper and returns that helper's result.
 * Behaviour, defaults and exceptions are therefore those of Privotec.Util.JsonHelper or
 * JsonParser.Instanse. Callers reach these helpers through a Singleton instance instead of the
 * static types.
 */
using Privotec.Util;
using System.Text.Json;

namespace Privotec.Context.Tools
{
    /// <summary>
    /// Instance wrapper so other modules can reach the static Privotec.Util.JsonHelper and JsonParser
    /// through IJsonHelper; it adds no behaviour of its own.
    /// </summary>
    class JsonHelper : Singleton<JsonHelper>, IJsonHelper
    {
        /// <summary>
        /// A null options argument is forwarded as null, and the static helper decides what that
        /// means.
        /// </summary>
        public T DeserializeObjectByString<T>(string json, JsonSerializerOptions options = null)
        {
            // Fully qualified because inside this class the bare name JsonHelper binds to this
            // class, not to the static utility.
            return Privotec.Util.JsonHelper.DeserializeObjectByString<T>(json,options);
        }

        public bool DeserializeObject<T>(string strJson, ref T obj, string widgetName = "", string business = "", string message = "", JsonSerializerOptions options = null)
        {
            // obj is passed by ref so the static helper's assignment reaches the caller.
            // widgetName, business and message are forwarded as given and default to empty
            // strings.
            return Privotec.Util.JsonHelper.DeserializeObject<T>(strJson, ref obj,widgetName,business,message,options);
        }

        public string SerializeObjectByModel(object t)
        {
            return Privotec.Util.JsonHelper.SerializeObjectByModel(t);
        }

        public string SerializeUnescaped(object value)
        {
            return Privotec.Util.JsonHelper.SerializeUnescaped(value);
        }

        public void SaveJsonFile<T>(T obj, string filePath) where T : new()
        {
            Privotec.Util.JsonHelper.SaveJsonFile<T>(obj, filePath);
        }
        public T ReadJsonFileData<T>(string path, out bool isSuccess, bool createInstanceOnFail = false)
            where T : class, new()
        {
            // isSuccess is whatever the static helper sets. createInstanceOnFail defaults to false
            // here and is forwarded unchanged.
            return Privotec.Util.JsonHelper.ReadJsonFileData<T>(path, out isSuccess, createInstanceOnFail);
        }

        public string CovertJsonToString(JsonProperty item)
        {
            return Privotec.Util.JsonHelper.CovertJsonToString(item);
        }

        /// <summary>
        /// The last four members go to JsonParser rather than Privotec.Util.JsonHelper, so their
        /// options may differ from the methods above.
        /// </summary>
        public T GetObjectClass<T>(string json) where T : class
        {
            return JsonParser.Instanse.GetObjectClass<T>(json);
        }
        public T DeserializeToStr<T>(string json) where T : class
        {
            return JsonParser.Instanse.DeserializeToStr<T>(json);
        }
        public string Serialize(object value)
        {
            return JsonParser.Instanse.Serialize(value);
        }
        public string SerializeIgnoreNull(object value)
        {
            return JsonParser.Instanse.SerializeIgnoreNull(value);
        }
    }
}
