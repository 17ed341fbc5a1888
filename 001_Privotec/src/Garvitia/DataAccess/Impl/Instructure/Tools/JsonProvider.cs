/*
 * Deserializes JSON with default System.Text.Json options. Any exception, including from null or
 * malformed input, is swallowed after a console message, and default(T) is returned.
 */
using System;
using System.Text.Json;
using Privotec.Core.Interfaces.DataAccess.DataProviders;

namespace Garvitia.DataAccess.Impl.Instructure.Tools
{
    class JsonProvider : IJsonProvider
    {
        public T Deserialize<T>(string jsonString)
        {
            try
            {
                return System.Text.Json.JsonSerializer.Deserialize<T>(jsonString);
            }
            catch
            {
                Console.WriteLine("反序列化失败");
            }
            return default(T);
        }
    }
}
