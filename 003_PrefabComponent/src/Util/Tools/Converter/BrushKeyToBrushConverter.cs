using System;
using System.Globalization;
using System.Windows.Data;

namespace PrefabComponent.Util.Tools.Converter
{
    /// <summary>
    /// Turns a brush key into the theme's brush; an empty key gives no brush.
    /// </summary>
    public class BrushKeyToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string key && key.Length > 0 ? Privotec.UI.Theme.Brushes[key] : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
