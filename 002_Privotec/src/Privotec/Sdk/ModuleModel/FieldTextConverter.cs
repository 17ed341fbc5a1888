/*
 * Turns one field value into display text for a FieldValueFormat, with checks in a fixed order. A
 * null value gives "--". Origin and Code use ToString, and DateTime_24_Hour writes DateTime values
 * as hours, minutes and seconds. Every other format first converts the value to a double and gives
 * "--" for NaN or infinity. DefaultSechemeByField is then resolved to Percentage or Precise
 * through ListPercentField. The switch writes the number in the invariant culture, so the decimal
 * point is always "." whatever the machine's settings; Vol and Money are scaled to 万 or 亿 by
 * WithUnit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Privotec.Core;
using Privotec.Core.Extension;
using Privotec.Sdk.Data;

namespace Privotec.Sdk.ModuleModel
{
    /// <summary>
    /// Writes a field value as text in a format. A missing or non-numeric value of a numeric
    /// format gives "--".
    /// </summary>
    public static class FieldTextConverter
    {
        public const string Empty = "--";

        /// <summary>
        /// Fields whose value is a percentage (DefaultSechemeByField writes them with "%").
        /// </summary>
        public static List<Field> ListPercentField { get; } = new List<Field>();

        /// <summary>
        /// Ten thousand, with the digits grouped in fours the way the unit counts.
        /// </summary>
        public static double GetWan() => 1_0000;

        /// <summary>
        /// One hundred million, the 亿 unit.
        /// </summary>
        public static double GetYi() => 1_0000_0000;

        public static string Convert(Security security, Field id, object value, FieldValueFormat format, IReadOnlyDictionary<Field, object> fieldsData = null)
        {
            if (value == null)
            {
                return Empty;
            }
            if (format == FieldValueFormat.Origin || format == FieldValueFormat.Code)
            {
                return value.ToString();
            }
            if (format == FieldValueFormat.DateTime_24_Hour)
            {
                // A value that is not a DateTime, such as text that is already formatted, passes
                // through unchanged.
                return value is DateTime time ? time.ToString("HH:mm:ss") : value.ToString();
            }
            // A NaN or infinite result is shown as the empty mark rather than as "NaN" or an
            // infinity sign.
            var number = value.ValueAsDouble();
            if (double.IsNaN(number) || double.IsInfinity(number))
            {
                return Empty;
            }
            if (format == FieldValueFormat.DefaultSechemeByField)
            {
                // Without an id, or for a field not in the list, the format falls back to Precise,
                // which means two fixed decimals.
                format = id != null && ListPercentField.Contains(id) ? FieldValueFormat.Percentage : FieldValueFormat.Precise;
            }
            var culture = CultureInfo.InvariantCulture;
            switch (format)
            {
                case FieldValueFormat.Numbers:
                    // "0.##" drops trailing zeros, so 3.10 gives "3.1" and 5 gives "5".
                    return number.ToString("0.##", culture);
                case FieldValueFormat.Percentage:
                    // The value is taken as already being in percent units: 1.5 gives "1.50%" and
                    // is not multiplied by 100.
                    return number.ToString("F2", culture) + "%";
                case FieldValueFormat.Precise2WithSign:
                    // The sections are positive;negative;zero, so 0.5 gives "+0.50", -0.5 gives
                    // "-0.50" and 0 gives "0.00" with no sign.
                    return number.ToString("+0.00;-0.00;0.00", culture);
                case FieldValueFormat.Vol:
                case FieldValueFormat.Money:
                    return WithUnit(number, culture);
                default:
                    // Precise, Precise2 and any other format end up here with two fixed decimals.
                    return number.ToString("F2", culture);
            }
        }

        /// <summary>
        /// 12345 -> "1.23万", 123456789 -> "1.23亿"; below 10 000 as it is.
        /// </summary>
        private static string WithUnit(double number, CultureInfo culture)
        {
            // The absolute value picks the unit, so -25000 gives "-2.50万" and keeps its sign.
            var abs = Math.Abs(number);
            if (abs >= GetYi())
            {
                return (number / GetYi()).ToString("F2", culture) + "亿";
            }
            if (abs >= GetWan())
            {
                return (number / GetWan()).ToString("F2", culture) + "万";
            }
            // Below ten thousand no unit is added, for example 9876.5 gives "9876.5".
            return number.ToString("0.##", culture);
        }
    }
}
