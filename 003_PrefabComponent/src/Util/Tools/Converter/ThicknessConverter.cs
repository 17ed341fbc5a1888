/*
 * Converts a double into a Thickness. An optional parameter of four comma-separated factors scales
 * the value per side (left, top, right, bottom). For example, value 10 with parameter "1,0,2,0"
 * gives Thickness(10,0,20,0). Without a usable parameter the value becomes a uniform thickness,
 * and a non-double gives zero.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;


namespace PrefabComponent.Util.Tools.Converter
{
    /// <summary>
    /// 输入Double　输出　Thickness
    /// </summary>
    public class ThicknessConverter : IValueConverter
    {




        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            try
            {
                if (value is double height)
                {
                    if (parameter is string paramsi_string)
                    {
                        var paramsi_strings = paramsi_string.Split(',');

                        // All four parts must parse; the parsing uses the current thread culture,
                        // not the converter's culture argument, and any failure drops to the
                        // uniform case.
                        if (paramsi_strings.Length == 4
                            && double.TryParse(paramsi_strings[0], out var r)
                            && double.TryParse(paramsi_strings[1], out var g)
                            && double.TryParse(paramsi_strings[2], out var b)
                            && double.TryParse(paramsi_strings[3], out var a))
                        {
                            return new Thickness(height * r, height * g, height * b, height * a);
                        }
                    }
                }

                if (value is double height2)
                {
                    // Reached when the parameter is absent or malformed, so the value applies to
                    // all four sides.
                    return new Thickness(height2);
                }
            }
            catch (Exception)
            {
            }



            // Non-double input, and any exception swallowed above, end here as zero thickness.
            return new Thickness(0);

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {

            throw new NotImplementedException("ThicknessConverter does not support ConvertBack");
        }
    }
}
