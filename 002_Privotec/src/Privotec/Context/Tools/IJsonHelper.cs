using System.Text.Json;
using Privotec.Context;

namespace Privotec.Context.Tools
{
    /// <summary>
    /// JSON reading and writing.
    /// </summary>
    public interface IJsonHelper : IPrivotecInterface
    {
        T DeserializeObjectByString<T>(string json, JsonSerializerOptions options = null);
        bool DeserializeObject<T>(string strJson, ref T obj, string widgetName = "", string business = "", string message = "", JsonSerializerOptions options = null);
        string SerializeObjectByModel(object t);
        string SerializeUnescaped(object value);
        void SaveJsonFile<T>(T obj, string filePath) where T : new();
        T ReadJsonFileData<T>(string path, out bool isSuccess, bool createInstanceOnFail = false) where T : class, new();
        string CovertJsonToString(JsonProperty item);
        T GetObjectClass<T>(string json) where T : class;
        T DeserializeToStr<T>(string json) where T : class;
        string Serialize(object value);
        string SerializeIgnoreNull(object value);
    }
}
