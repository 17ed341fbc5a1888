using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using PrefabComponent.ViewModel;
using Privotec.UI.Controls;

namespace PrefabComponent.UI
{
    /// <summary>
    /// Key and value of a KeyValueViewModel, laid out and coloured by its KeyValueStyle.
    /// </summary>
    public class KeyValueTextBlock : ContentControl
    {
        private readonly StackPanel _panel = new StackPanel();
        private readonly TextBlock _key = new TextBlock { TextTrimming = TextTrimming.CharacterEllipsis };
        private readonly TextBlock _value = new TextBlock { TextTrimming = TextTrimming.CharacterEllipsis };

        public KeyValueTextBlock()
        {
            _key.SetBinding(TextBlock.TextProperty, new Binding("KeyValueData.Key"));
            _value.SetBinding(TextBlock.TextProperty, new Binding("KeyValueData.Value"));
            Content = _panel;
            DataContextChanged += (s, e) => ApplyStyle();
        }

        /// <summary>
        /// Orientation, order (value first when reversed in vertical layout), colours of the two
        /// schemes, and hiding of an empty text where asked.
        /// </summary>
        private void ApplyStyle()
        {
            _panel.Children.Clear();
            if (DataContext is not KeyValueViewModel viewModel)
            {
                return;
            }
            var style = viewModel.KeyValueStyle;
            _panel.Orientation = style.Orientation;
            var valueFirst = style.Orientation == Orientation.Vertical && style.ReverseOrderInVertical;
            _panel.Children.Add(valueFirst ? _value : _key);
            _panel.Children.Add(valueFirst ? _key : _value);
            _key.SetForegroundKey(style.KeyOutputScheme.GetBrushKey());
            _value.SetForegroundKey(style.ValueOutputScheme.GetBrushKey());
            _key.Visibility = style.AutoHideKeyText && string.IsNullOrEmpty(viewModel.KeyValueData?.Key) ? Visibility.Collapsed : Visibility.Visible;
            _value.Visibility = style.AutoHideValueText && string.IsNullOrEmpty(viewModel.KeyValueData?.Value) ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
