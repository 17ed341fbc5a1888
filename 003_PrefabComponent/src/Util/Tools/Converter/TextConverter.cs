/*
 * Returns display text for a bound field. With four or more values it looks up the field in a
 * value dictionary. With two or three it passes the second value through as text.
 */
using Privotec.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace PrefabComponent.Util.Tools.Converter
{
    internal class TextConverter : IMultiValueConverter
    {

        /// <summary>
        /// 输入  字段值和历史成交数据 和字段 输出对应字段的值
        /// </summary>
        /// <param name="values"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Four-value form: [1] is the Field and [3] the field-value dictionary; a wrong type
            // or missing key yields "--".
            if (values.Count() >= 4)
            {
                if (values[1] is Field field)
                {
                    if (values[3] is Dictionary<Field, object> data && data.TryGetValue(field, out var Value))
                    {
                        // A stored value that is not a string comes back as null, not "--".
                        return Value as string;
                    }
                }
                return "--";
            }
            else if (values.Count() >= 2)
            {
                // Short form: the second value is used directly; a non-string gives null.
                return values[1] as string;
            }
            else
            {
                return "";
            }


        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
