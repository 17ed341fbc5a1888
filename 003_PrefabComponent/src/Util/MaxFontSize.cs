/*
 * Two attached double properties on a TextBlock, both defaulting to NaN, which counts as unset.
 * Setting either one hooks the TextBlock's Loaded event and applies both values at once. The hook
 * applies them again on load, after the style has set the font. Apply only lowers FontSize and
 * only sets LineHeight when a positive value is given.
 */
using System.Windows;
using System.Windows.Controls;

namespace PrefabComponent.Util
{
    /// <summary>
    /// Attached properties of a TextBlock: MaxFontSize caps its font size, FullHeight sets the
    /// height of each of its lines. Both are applied again when the TextBlock loads, after its
    /// style has set its font.
    /// </summary>
    public static class MaxFontSize
    {
        /// <summary>
        /// NaN fails the check in Apply, so an unset cap has no effect.
        /// </summary>
        public static readonly DependencyProperty MaxFontSizeProperty = DependencyProperty.RegisterAttached(
            "MaxFontSize", typeof(double), typeof(MaxFontSize), new PropertyMetadata(double.NaN, OnChanged));

        public static readonly DependencyProperty FullHeightProperty = DependencyProperty.RegisterAttached(
            "FullHeight", typeof(double), typeof(MaxFontSize), new PropertyMetadata(double.NaN, OnChanged));

        public static double GetMaxFontSize(DependencyObject element)
        {
            return (double)element.GetValue(MaxFontSizeProperty);
        }

        public static void SetMaxFontSize(DependencyObject element, double value)
        {
            element.SetValue(MaxFontSizeProperty, value);
        }

        public static double GetFullHeight(DependencyObject element)
        {
            return (double)element.GetValue(FullHeightProperty);
        }

        public static void SetFullHeight(DependencyObject element, double value)
        {
            element.SetValue(FullHeightProperty, value);
        }

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TextBlock textBlock)
            {
                // Removing before adding keeps a single handler when both properties are set or
                // change more than once.
                textBlock.Loaded -= OnLoaded;
                textBlock.Loaded += OnLoaded;
                // Applies at once too, for a TextBlock that is already loaded.
                Apply(textBlock);
            }
        }

        private static void OnLoaded(object sender, RoutedEventArgs e)
        {
            Apply((TextBlock)sender);
        }

        private static void Apply(TextBlock textBlock)
        {
            var max = GetMaxFontSize(textBlock);
            // Only caps: font size 16 with cap 14 becomes 14, while 12 stays 12; the capped size
            // is set directly, so a later higher cap does not bring back 16.
            if (max > 0 && textBlock.FontSize > max)
            {
                textBlock.FontSize = max;
            }
            var fullHeight = GetFullHeight(textBlock);
            // Zero, negative and NaN leave LineHeight as it is.
            if (fullHeight > 0)
            {
                textBlock.LineHeight = fullHeight;
            }
        }
    }
}
