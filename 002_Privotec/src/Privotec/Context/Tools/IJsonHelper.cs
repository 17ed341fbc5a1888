using System.Text.Json;

namespace Privotec.Context.Tools
{
    /// <summary>
    /// JSON reading and writing.
    /// </summary>
    public interface IJsonHelper : IPrivotecInterface
    {
        T DeserializeObjectByString<T>(string json, JsonSerializerOptions options = null);
    }
}
