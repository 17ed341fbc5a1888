/*
 * Passes a checked state between a binding source and a toggle-style target: Convert hands the
 * value through untouched, and ConvertBack gives true for true and otherwise the incoming value.
 */
using PrefabComponent.Model;
using System;
using System.Globalization;
using System.Windows.Data;

namespace PrefabComponent.UI
{
    internal class BoolToCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null or non-bool value makes this cast throw; the exception is swallowed and
                // the original value is returned below.
                if ((bool)value)
                    return true;

                if (!(parameter is PluginMenuItemModel menuItem) || string.IsNullOrEmpty(menuItem.GroupName))
                    return value;
            }
            catch (Exception)
            {
            }
            return value;
        }
    }
}
