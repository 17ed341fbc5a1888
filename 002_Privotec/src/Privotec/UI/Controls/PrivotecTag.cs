using System.Windows;
using System.Windows.Controls.Primitives;
using Privotec.UI.Attach;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// A tag that can be checked on and off, shown at a size step.
    /// </summary>
    public class PrivotecTag : ToggleButton
    {
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register(
            nameof(Size), typeof(WidgetSize), typeof(PrivotecTag), new PropertyMetadata(WidgetSize.Normal));

        public WidgetSize Size
        {
            get { return (WidgetSize)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }
    }
}
