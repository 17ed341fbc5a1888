using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Privotec.Core;

namespace PrefabComponent.Util.Tools.Converter
{
    /// <summary>
    /// Shows a grid cell only when its row has a security.
    /// </summary>
    public class SecurityToVisibleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Security ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
