/*
 * Lets System.Text.Json handle an interface-typed property by reading and writing it as the
 * concrete TImplementation. Reading deserializes as TImplementation. Writing casts the value
 * first, so an instance of any other implementation makes Write throw InvalidCastException.
 */
using System;
using System.Buffers;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Privotec.Provider.TradeDate
{
    class CustomInterfaceConverter<TInterface, TImplementation> : JsonConverter<TInterface>
           where TImplementation : TInterface
    {
        public override TInterface Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return JsonSerializer.Deserialize<TImplementation>(ref reader, options);
        }

        public override void Write(Utf8JsonWriter writer, TInterface value, JsonSerializerOptions options)
        {
            JsonSerializer.Serialize(writer, (TImplementation)value, options);
        }
    }
}
