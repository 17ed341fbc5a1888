/*
 * Picks the brush key that a field value is drawn in. Any colour other than Default maps straight
 * to a fixed key through get_single_brush. With Default, the field's value is looked up in
 * fieldsData and turned into a number. That number is compared against prev_close from the same
 * dictionary when one is there, or against zero otherwise. ConvertWhenByZero then turns the sign
 * of the result into a rise, fall or unchanged key.
 */
using Privotec.Core;
using Privotec.DataModel.Business;
using Privotec.Sdk.Data;
using Privotec.UI;
using System;
using System.Collections.Generic;

namespace Privotec.Sdk.ModuleModel
{
    /// <summary>
    /// Brush keys of field values: a fixed colour, or rise/fall/unchanged by the value against the
    /// previous close (prices) or against zero (changes).
    /// </summary>
    public static class FieldColorKeyCoverter
    {
        public enum ConvertStatus
        {
            Normal
        }

        public static string Convert(Security security, Field id, IReadOnlyDictionary<Field, object> fieldsData, FieldValueColor color, ConvertStatus status)
        {
            if (color != FieldValueColor.Default)
            {
                return get_single_brush(color);
            }
            // A missing dictionary, id or value, or a value that is not IConvertible, keeps the
            // plain field-value key with no colouring.
            if (fieldsData == null || id == null || !fieldsData.TryGetValue(id, out var value) || !(value is IConvertible))
            {
                return BrushKeys.DataFieldValue;
            }
            // System.Convert is named in full because this class's own Convert method hides it.
            var number = System.Convert.ToDouble(value);
            // prev_close itself is left out here so it is measured against zero rather than
            // against itself. Example: a last price of 10.5 with prev_close 10.0 gives 0.5, which
            // is DataRise.
            if (fieldsData.TryGetValue(QuoteFields.prev_close, out var preClose) && preClose is IConvertible && !id.Equals(QuoteFields.prev_close))
            {
                return ConvertWhenByZero(number - System.Convert.ToDouble(preClose));
            }
            // Without a previous close the value's own sign decides, so a change of -0.3 gives
            // DataFall.
            return ConvertWhenByZero(number);
        }

        /// <summary>
        /// Rise above zero, fall below it, unchanged at zero or for NaN.
        /// </summary>
        public static string ConvertWhenByZero(double value)
        {
            if (value > 0)
            {
                return BrushKeys.DataRise;
            }
            return value < 0 ? BrushKeys.DataFall : BrushKeys.DataUnchanged;
        }

        /// <summary>
        /// Comment shares the unchanged key; Default and any unlisted value get the plain
        /// field-value key.
        /// </summary>
        public static string get_single_brush(FieldValueColor color)
        {
            switch (color)
            {
                case FieldValueColor.Raise:
                    return BrushKeys.DataRise;
                case FieldValueColor.Fall:
                    return BrushKeys.DataFall;
                case FieldValueColor.StockCode:
                    return BrushKeys.SecurityName;
                case FieldValueColor.Notify:
                    return BrushKeys.Information;
                case FieldValueColor.Comment:
                    return BrushKeys.DataUnchanged;
                default:
                    return BrushKeys.DataFieldValue;
            }
        }
    }
}
