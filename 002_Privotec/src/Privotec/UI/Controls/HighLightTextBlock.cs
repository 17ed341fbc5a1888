using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// A text block shown in one highlight colour.
    /// </summary>
    public class HighLightTextBlock : TextBlock
    {
        public static readonly DependencyProperty SingleHighLightColorProperty = DependencyProperty.Register(
            nameof(SingleHighLightColor), typeof(Brush), typeof(HighLightTextBlock), new PropertyMetadata(null, OnSingleHighLightColorChanged));

        public Brush SingleHighLightColor
        {
            get { return (Brush)GetValue(SingleHighLightColorProperty); }
            set { SetValue(SingleHighLightColorProperty, value); }
        }

        private static void OnSingleHighLightColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = (HighLightTextBlock)d;
            if (e.NewValue is Brush brush)
            {
                textBlock.Foreground = brush;
            }
            else
            {
                textBlock.ClearValue(ForegroundProperty);
            }
        }
    }
}
