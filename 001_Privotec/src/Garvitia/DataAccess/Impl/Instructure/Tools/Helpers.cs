/*
 * Converts a JsonElement into a plain CLR value. JSON null becomes null, numbers become double and
 * strings become string; any other kind falls back to the element's ToString text.
 */
using System;
using System.Text;
using System.Text.Json;

namespace Garvitia.DataAccess.Impl.Instructure.Tools
{
    class Helpers
    {
        internal static object JsonElementToValue(JsonElement jsonElement)
        {
            if (jsonElement.ValueKind == JsonValueKind.Null)
                return null;
            if (jsonElement.ValueKind == JsonValueKind.Number)
                return jsonElement.GetDouble();
            if (jsonElement.ValueKind == JsonValueKind.String)
                return jsonElement.GetString();
            else
                return jsonElement.ToString();
        }
    }
}
