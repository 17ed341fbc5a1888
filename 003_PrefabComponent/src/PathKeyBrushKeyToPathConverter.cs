/*
 * Builds a drawable image from two resource keys. The first names a GeometryGroup in the
 * application resources and the second names a theme brush that fills that geometry.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using Privotec.UI;

namespace PrefabComponent
{
    /// <summary>
    /// 根据geometryKey与brushKey转成geometrygroup设置到drawing上
    /// </summary>
    public class PathKeyBrushKeyToPathConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other input shape, such as a third value or a non-string key, yields null
            // instead of an image.
            if (values.Count() == 2 &&
                values[0] is string &&
                values[1] is string)
            {
                var pathKey = values[0] as string;
                // A new image and drawing are built on every call; nothing is cached between
                // bindings.
                var drawImage = new DrawingImage();
                var drawSource = new GeometryDrawing();
                var brush = Theme.Brushes[values[1] as string];
                // A missing key or a resource of another type leaves the drawing's geometry null.
                var geo = Application.Current.Resources[pathKey] as GeometryGroup;
                drawSource.Geometry = geo;
                drawSource.Brush = brush;
                drawImage.Drawing = drawSource;
                return drawImage;
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
