/*
 * Picks a theme brush for a quote cell from the values security, quote field, color key and
 * field-value dictionary, in that order. The brush key comes from the context's
 * IColorKeyConverter. Input of the wrong types or length falls back to the C2 brush.
 */
using Privotec.Context.DisplayScheme;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace PrefabComponent.Util.Tools.Converter
{
    /// <summary>
    /// 输入 字段值和历史成交数据 和字段 通过颜色库映射得到对应Brush
    /// </summary>
    internal class BrushConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {

            // Expected order: [0] Security, [1] QuoteField, [2] color key string, [3] field-value
            // dictionary; any values past the fourth are ignored.
            if (values.Count() >= 4)
            {
                if (values[2] is string ColorKey)
                {
                    if (values[3] is Dictionary<Privotec.Core.Field, object> data)
                    {
                        if (values[0] is Privotec.Core.Security security)
                        {
                            // The field must also have an entry in the dictionary; a field with no
                            // value gets the fallback brush.
                            if (values[1] is Privotec.Core.QuoteField field && data.TryGetValue(values[1] as Privotec.Core.Field, out var datavalue))
                            {
                                var ColorKeyConvert = PrivotecContextHelper.PrivotecContext?.GetInterface<Privotec.Context.DisplayScheme.IColorKeyConverter>();
                                return Privotec.UI.Theme.Brushes[ColorKeyConvert?.GetColor(security, field, ColorKey, data)];
                            }
                        }
                    }
                }
            }
            // Fallback for fewer than four values, a type mismatch or a missing field value.
            return Privotec.UI.Theme.Brushes[Privotec.UI.BrushKeys.C2];

        }



        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
