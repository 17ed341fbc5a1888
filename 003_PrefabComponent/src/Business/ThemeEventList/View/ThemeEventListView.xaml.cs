/*
 * Code-behind of the theme list that decides, for each theme name text block, whether the full
 * name needs a tooltip. On load it hooks the block's size changes. It then measures the text with
 * the block's own font, size and DPI. When the measured width exceeds the width on screen, the
 * bound item's ThemeNameToolTip gets the full text; otherwise it is set to null.
 */
using PrefabComponent.Base;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PrefabComponent.Business.ThemeEventList.View
{
    /// <summary>
    /// ThemeEventListView.xaml 的交互逻辑
    /// </summary>
    public partial class ThemeEventListView : BasePrefab
    {
        public ThemeEventListView()
        {
            InitializeComponent();
        }

        private void OnThemeNameTextBlockLoaded(object sender, RoutedEventArgs e)
        {
            if (sender is TextBlock textBlock)
            {
                // Re-checks after later layout passes, so resizing the column can add or remove
                // the tooltip.
                textBlock.SizeChanged += OnThemeNameTextBlockSizeChanged;
                UpdateThemeNameToolTip(textBlock);
            }
        }

        private void OnThemeNameTextBlockSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender is TextBlock textBlock)
            {
                UpdateThemeNameToolTip(textBlock);
            }
        }

        private void UpdateThemeNameToolTip(TextBlock textBlock)
        {
            // Only items of this type carry the tooltip property; blocks bound to anything else
            // are left alone.
            if (textBlock.DataContext is not ThemeEventItem item)
            {
                return;
            }

            var typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
            var formattedText = new FormattedText(
                textBlock.Text,
                System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                typeface,
                textBlock.FontSize,
                Brushes.Black,
                VisualTreeHelper.GetDpi(textBlock).PixelsPerDip);

            // Example: text that measures 140 in a block 120 wide gets the tooltip, and the same
            // text in a block 160 wide clears it.
            if (formattedText.Width > textBlock.ActualWidth)
            {
                item.ThemeNameToolTip = textBlock.Text;
            }
            else
            {
                item.ThemeNameToolTip = null;
            }
        }
    }
}
