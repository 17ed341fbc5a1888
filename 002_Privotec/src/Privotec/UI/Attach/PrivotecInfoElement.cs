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

        public static WidgetSize GetWidgetSize(DependencyObject element)
        {
            return (WidgetSize)element.GetValue(WidgetSizeProperty);
        }

        public static void SetWidgetSize(DependencyObject element, WidgetSize value)
        {
            element.SetValue(WidgetSizeProperty, value);
        }

        public static string GetPlaceholder(DependencyObject element)
        {
            return (string)element.GetValue(PlaceholderProperty);
        }

        public static void SetPlaceholder(DependencyObject element, string value)
        {
            element.SetValue(PlaceholderProperty, value);
        }

        public static bool GetHalfSelectedMark(DependencyObject element)
        {
            return (bool)element.GetValue(HalfSelectedMarkProperty);
        }

        public static void SetHalfSelectedMark(DependencyObject element, bool value)
        {
            element.SetValue(HalfSelectedMarkProperty, value);
        }
    }
}
