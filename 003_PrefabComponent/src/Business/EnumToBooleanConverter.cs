/*
 * WPF value converter that binds an enum to a checked state: Convert compares the enum's text with
 * the converter parameter, and ConvertBack turns a checked state into the enum value named by the
 * parameter.
 */
using System;
using System.Windows.Data;

namespace PrefabComponent.Business;

public class EnumToBooleanConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value == null || parameter == null) return false;
        string enumValue = value.ToString();
        string targetValue = parameter.ToString();
        // Compares names as text and ignores case, so the parameter "dividend" matches the value
        // Dividend.
        return enumValue.Equals(targetValue, StringComparison.InvariantCultureIgnoreCase);
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // Unchecking does not write back; only the newly checked item sets the source from its
        // parameter.
        if ((bool)value is false) return Binding.DoNothing;
        // Unwraps a nullable target so a Nullable enum source still parses the parameter as that
        // enum; other targets get the raw parameter.
        Type enumType = Nullable.GetUnderlyingType(targetType) ?? targetType;
        if (parameter is string text && enumType.IsEnum) return Enum.Parse(enumType, text, true);
        return parameter;
    }
}
