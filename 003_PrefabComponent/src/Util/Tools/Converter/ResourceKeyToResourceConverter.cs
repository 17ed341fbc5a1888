using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace PrefabComponent.Util.Tools.Converter
{
    /// <summary>
    /// Turns a resource key into the application resource of that key (null when there is none).
    /// </summary>
    public class ResourceKeyToResourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string key && key.Length > 0 ? Application.Current?.TryFindResource(key) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
