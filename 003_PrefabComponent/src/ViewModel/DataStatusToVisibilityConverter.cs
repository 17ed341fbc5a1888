/*
 * One-way converter that shows an element only when the bound DataStatus equals the DataStatus
 * given as ConverterParameter. Anything else collapses it.
 */
using System;

namespace PrefabComponent.ViewModel
{
    public class DataStatusToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DataStatus dataStatus;
            // The parameter must be an actual DataStatus instance. A ConverterParameter written as
            // a plain string in XAML fails this test and always collapses the element.
            if (parameter is DataStatus)
            {
                dataStatus = (DataStatus)parameter;
            }
            else
            {
                return System.Windows.Visibility.Collapsed;
            }
            DataStatus targetStatus;
            if (value is DataStatus)
            {
                targetStatus = (DataStatus)value;
            }
            else
            {
                return System.Windows.Visibility.Collapsed;
            }
            // Example: a bound value of DataStatus.Normal with parameter DataStatus.Normal gives
            // Visible, and any other pairing gives Collapsed.
            return dataStatus == targetStatus ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
