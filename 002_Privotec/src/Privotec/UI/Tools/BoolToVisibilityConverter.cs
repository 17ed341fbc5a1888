/*
 * Turns a bool into a Visibility for bindings: only a boxed true gives Visible, while false, null
 * or any other value gives Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Privotec.UI.Tools
{
    /// <summary>
    /// True to Visible, anything else to Collapsed; and back.
    /// </summary>
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only Visible maps back to true; Hidden and Collapsed both give false.
            return value is Visibility visibility && visibility == Visibility.Visible;
        }
    }
}
