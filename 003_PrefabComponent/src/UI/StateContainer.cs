/*
 * Keeps a centred text block bound to its own StateText and TextColor, and collapses itself
 * whenever StateText is null or empty. Changes to StateText drive the visibility through the
 * property's change callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace PrefabComponent.UI
{
    /// <summary>
    /// Shows a panel's state text (no data, loading, failed) centred over its content; it takes
    /// no room and no clicks while the text is empty.
    /// </summary>
    public class StateContainer : Border
    {
        /// <summary>
        /// Each change runs UpdateVisibility, so setting or clearing the text shows or hides the
        /// border.
        /// </summary>
        public static readonly DependencyProperty StateTextProperty =
            DependencyProperty.Register(nameof(StateText), typeof(string), typeof(StateContainer),
                new PropertyMetadata(null, (d, e) => ((StateContainer)d).UpdateVisibility()));

        public static readonly DependencyProperty TextColorProperty =
            DependencyProperty.Register(nameof(TextColor), typeof(Brush), typeof(StateContainer));

        public string StateText
        {
            get => (string)GetValue(StateTextProperty);
            set => SetValue(StateTextProperty, value);
        }

        public Brush TextColor
        {
            get => (Brush)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public StateContainer()
        {
            var text = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            // The binding source is the container itself, so the text follows its own properties
            // whatever DataContext it inherits.
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(StateText)) { Source = this });
            text.SetBinding(TextBlock.ForegroundProperty, new Binding(nameof(TextColor)) { Source = this });
            Child = text;
            // The default null does not raise the change callback, so this call is what makes a
            // new container start collapsed.
            UpdateVisibility();
        }

        private void UpdateVisibility()
        {
            Visibility = string.IsNullOrEmpty(StateText) ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
