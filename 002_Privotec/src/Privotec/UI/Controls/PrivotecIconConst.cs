using System.Windows;
using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// An image of a theme drawing.
    /// </summary>
    public class PrivotecIconConst : Image
    {
        public static readonly DependencyProperty SizePatternProperty = DependencyProperty.Register(
            nameof(SizePattern), typeof(IconSizePattern), typeof(PrivotecIconConst), new PropertyMetadata(IconSizePattern.Normal_Plus));

        public PrivotecIconConst()
        {
        }

        /// <summary>
        /// An image of the theme drawing of the key.
        /// </summary>
        public PrivotecIconConst(string drawingKey)
        {
            Source = Theme.Drawings[drawingKey];
        }

        public IconSizePattern SizePattern
        {
            get { return (IconSizePattern)GetValue(SizePatternProperty); }
            set { SetValue(SizePatternProperty, value); }
        }
    }
}
