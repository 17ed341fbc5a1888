using System;
using System.Globalization;
using System.Windows.Data;

namespace Privotec.UI.Tools
{
    /// <summary>
    /// A resource key to the theme resource of that key.
    /// </summary>
    public class ResourceKeyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string key ? Theme.FindResource(key) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
