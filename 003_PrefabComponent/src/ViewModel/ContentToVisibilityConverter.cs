/*
 * Maps text to visibility: any non-empty string shows the element, and everything else collapses
 * it. ConvertBack throws, so the converter works only one way.
 */
using System;

namespace PrefabComponent.ViewModel
{
    public class ContentToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values that are not strings, such as numbers, fall to Collapsed. A string of spaces
            // counts as non-empty and stays Visible.
            if (value is string content && !string.IsNullOrEmpty(content))
            {
                return System.Windows.Visibility.Visible;
            }
            else
            {
                return System.Windows.Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
