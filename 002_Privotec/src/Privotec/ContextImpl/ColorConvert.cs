/*
 * Maps display-scheme color names and texts to brush key strings. Names are resolved to a
 * FieldValueColor through the built-in alias table or by enum parsing, and the result is handed to
 * FieldColorKeyCoverter. A name that Enum.Parse rejects falls back to a default instead of
 * throwing. Comparisons reduce to the sign of value minus base.
 */
using Privotec.Context.DisplayScheme;
using Privotec.Core;
using Privotec.Sdk.Data;
using Privotec.Sdk.ModuleModel;
using Privotec.Util;
using Privotec.UI;
using System;
using System.Collections.Generic;

namespace Privotec.ContextImpl
{
    public class ColorConvert : Singleton<ColorConvert>, IColorKeyConverter
    {
        /// <summary>
        /// 与内置色板对应
        /// </summary>
        private static Dictionary<string, FieldValueColor> _nameToFieldValueColor = new Dictionary<string, FieldValueColor>
        {
            { "Plain", FieldValueColor.Default },
            { "Macro", FieldValueColor.Comment },
            { "Raise", FieldValueColor.Raise },
            { "Fall", FieldValueColor.Fall },
            { "Notify",FieldValueColor.Notify},
        };

        /// <inheritdoc/>
        public string GetBrushByText(Security security, Field id, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return BrushKeys.DataUnchanged;
            }

            // Buy is checked before sell, so a text containing both words gets the rise brush. Any
            // other non-empty text stays unchanged.
            if (text.Contains("买入"))
            {
                return BrushKeys.DataRise;
            }
            else if (text.Contains("卖出"))
            {
                return BrushKeys.DataFall;
            }
            else
            {
                return BrushKeys.DataUnchanged;
            }
        }
        /// <inheritdoc/>
        public string GetColor(Security security, Field id, string colorFormat, IReadOnlyDictionary<Field, object> fieldsData)
        {
            // StockCode is matched before parsing and is forwarded with its own color value.
            if (colorFormat == "StockCode")
            {
                return FieldColorKeyCoverter.Convert(security, id, fieldsData, FieldValueColor.StockCode, FieldColorKeyCoverter.ConvertStatus.Normal);
            }
            var valueColor = FieldValueColor.Default;
            try
            {
                // Enum.Parse is case-sensitive here. An unknown name throws, the exception is
                // swallowed, and Default is kept. A numeric string parses to that number even if
                // no member has it.
                valueColor = Enum.Parse<FieldValueColor>(colorFormat);
            }
            catch (Exception)
            {
            }

            return FieldColorKeyCoverter.Convert(security, id, fieldsData, valueColor, FieldColorKeyCoverter.ConvertStatus.Normal);
        }

        /// <inheritdoc/>
        public string GetCompareBaseBrush(double value, double base_value)
        {
            // Only the difference is passed on: for value 10.5 and base 10, the converter receives
            // 0.5.
            return FieldColorKeyCoverter.ConvertWhenByZero(value - base_value);
        }
        /// <inheritdoc/>
        public string GetCompareBaseBrush(Security security, Field id, double value, double base_value)
        {
            return GetCompareBaseBrush(value, base_value);
        }
        /// <inheritdoc/>
        public string GetCompareBaseBrush(Security security, Field id, double value, Field ref_id, double base_value)
        {
            return GetCompareBaseBrush(value, base_value);
        }
        /// <inheritdoc/>
        public string GetSingleBrush(string colorName)
        {
            // Table aliases come first, so Plain gives Default and Macro gives Comment. Any other
            // name must match an enum member.
            if (_nameToFieldValueColor.TryGetValue(colorName, out FieldValueColor color))
            {
                return FieldColorKeyCoverter.get_single_brush(color);
            }

            try
            {
                var iColor = Enum.Parse<FieldValueColor>(colorName);
                return FieldColorKeyCoverter.get_single_brush(iColor);
            }
            catch (Exception)
            {
                return BrushKeys.DataFieldValue;
            }
        }
    }

}
