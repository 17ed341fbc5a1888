/*
 * Supplies cell text from bound values. With four or more values, it looks up the field in the
 * second slot within the dictionary in the fourth slot and shows "--" when either is missing. With
 * two or three values, it shows the second value when that value is a string.
 */
using System.Linq;
using Privotec.Core;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace PrefabComponent
{
    class TextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Count() >= 4)
            {
                var field = values[1] as Field;
                if (field != null)
                {
                    var dic = values[3] as Dictionary<Field, object>;
                    if (dic != null && dic.TryGetValue(field, out var value))
                    {
                        // A stored value that is not a string comes back as null rather than being
                        // formatted.
                        return value as string;
                    }
                }
                return "--";
            }
            else if (values.Count() >= 2)
            {
                return values[1] as string;
            }
            // Fewer than two values give an empty string.
            return "";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
