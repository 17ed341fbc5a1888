/*
 * Reads a loosely typed reply value, such as a JsonElement, text or a boxed number, as a double or
 * as text. Each method tests the runtime type case by case and the first match wins, so the order
 * of the cases matters.
 */
using System;
using System.Globalization;
using System.Text.Json;

namespace Privotec.Core.Extension
{
    /// <summary>
    /// Reads a reply value (a number, text or JSON element) as a double or as text.
    /// </summary>
    public static class ValueExtension
    {
        /// <summary>
        /// Null, unparsable text and JSON kinds other than number or string give NaN; the text
        /// "1.5e3" gives 1500.
        /// </summary>
        public static double ValueAsDouble(this object value)
        {
            switch (value)
            {
                case null:
                    return double.NaN;
                case double d:
                    return d;
                case JsonElement { ValueKind: JsonValueKind.Number } element:
                    return element.GetDouble();
                case JsonElement { ValueKind: JsonValueKind.String } element:
                    return double.TryParse(element.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var fromText) ? fromText : double.NaN;
                case string text:
                    return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var parsed) ? parsed : double.NaN;
                case IConvertible convertible:
                    return convertible.ToDouble(CultureInfo.InvariantCulture);
                default:
                    return double.NaN;
            }
        }

        public static string ValueAsString(this object value)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case JsonElement { ValueKind: JsonValueKind.String } element:
                    return element.GetString();
                case JsonElement { ValueKind: JsonValueKind.Null }:
                    return string.Empty;
                // Numbers use the invariant culture, so 1.5 becomes "1.5" even where the local
                // decimal mark is a comma.
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }
    }
}
