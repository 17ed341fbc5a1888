using System.Windows;

namespace Privotec.UI.Attach
{
    /// <summary>
    /// Attached information for Privotec controls: size step, placeholder text and the
    /// half-selected mark of a check box.
    /// </summary>
    public static class PrivotecInfoElement
    {
        public static readonly DependencyProperty WidgetSizeProperty = DependencyProperty.RegisterAttached(
            "WidgetSize", typeof(WidgetSize), typeof(PrivotecInfoElement), new FrameworkPropertyMetadata(WidgetSize.Normal, FrameworkPropertyMetadataOptions.Inherits));

        public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.RegisterAttached(
            "Placeholder", typeof(string), typeof(PrivotecInfoElement), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty HalfSelectedMarkProperty = DependencyProperty.RegisterAttached(
            "HalfSelectedMark", typeof(bool), typeof(PrivotecInfoElement), new PropertyMetadata(false));
    }
}
