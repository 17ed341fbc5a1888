using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Privotec.UI.Tools
{
    /// <summary>
    /// The dock side of an icon to the margin of the text beside it: the gap (the parameter, a
    /// double) goes on the side that faces the icon.
    /// </summary>
    public class Dock2MarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double gap = parameter == null ? 0 : System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture);
            if (!(value is Dock dock))
            {
                return new Thickness(0);
            }
            switch (dock)
            {
                case Dock.Left:
                    return new Thickness(gap, 0, 0, 0);
                case Dock.Top:
                    return new Thickness(0, gap, 0, 0);
                case Dock.Right:
                    return new Thickness(0, 0, gap, 0);
                default:
                    return new Thickness(0, 0, 0, gap);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
