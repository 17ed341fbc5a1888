/*
 * Turns a geometry resource key and a theme brush key into a DrawingImage. The image holds one
 * GeometryDrawing that fills the GeometryGroup found in application resources with the named
 * brush.
 */
using Privotec.UI;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;




namespace PrefabComponent.Util.Tools.Converter
{
    /// <summary>
    /// 输入PathKey,BrushKey 将根据 两个key 从资源文件对象资源构建出带背景的图片形式
    /// </summary>
    public class PathKeyBrushKeyToPathConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Needs exactly two values, both strings; any other input returns null and shows no
            // image.
            if (values.Length == 2)
            {
                if (values[0] is string && values[1] is string)
                {
                    var PathKey = values[0] as string;
                    var PathBrush = Privotec.UI.Theme.Brushes[values[1] as string];
                    DrawingImage image = new();
                    System.Windows.Media.GeometryDrawing geometryDrawing = new();
                    // A resource that is missing or not a GeometryGroup leaves Geometry null,
                    // giving an empty drawing.
                    geometryDrawing.Geometry = Application.Current.Resources[PathKey] as System.Windows.Media.GeometryGroup;
                    geometryDrawing.Brush = PathBrush;
                    image.Drawing = geometryDrawing;
                    return image;
                }
                
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
