/*
 * A Border-based view for a TimelineExpViewModel. It exposes brushes for dates and links, and
 * hands the view model a callback that scrolls the list back to the top. Clicked link text is
 * mapped back to its item, and a full-text tooltip appears when a title overflows. On each change
 * to a matching data context, OnScrollTop is assigned onto the view model, which lets the view
 * model call back into this view. Link clicks travel from a TextBlock's string Tag, through a
 * lookup by LinkUrl, to the view model's OnLinkClick.
 */
using Privotec.UI;
using Privotec.UI.Controls;
using PrefabComponent.ViewModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Resources;

namespace PrefabComponent.UI
{
    /// <summary>
    /// NewTimeLineExpBorder.xaml 的交互逻辑
    /// </summary>
    public partial class NewTimeLineExpBorder : Border
    {
        /// <summary>
        /// Registered without metadata, so the brush defaults to null until it is set or bound.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TextColorProperty =
            System.Windows.DependencyProperty.Register(nameof(TextColor), typeof(Brush), typeof(NewTimeLineExpBorder));

        public static readonly System.Windows.DependencyProperty LinkColorProperty =
            System.Windows.DependencyProperty.Register(nameof(LinkColor), typeof(Brush), typeof(NewTimeLineExpBorder));

        /// <summary>
        /// Brush of the event dates.
        /// </summary>
        public Brush TextColor
        {
            get => (Brush)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// Brush of the links to the source articles.
        /// </summary>
        public Brush LinkColor
        {
            get => (Brush)GetValue(LinkColorProperty);
            set => SetValue(LinkColorProperty, value);
        }

        public NewTimeLineExpBorder()
        {
            InitializeComponent();
            DataContextChanged += OnDataContextChanged;
        }
        
        private void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (DataContext is not TimelineExpViewModel viewModel)
            {
                return;
            }
           
            // This assignment replaces any scroll callback the view model held before, so only the
            // most recently attached view will scroll.
            viewModel.OnScrollTop = OnScrollTop;
        }

        private void OnScrollTop()
        {
            // An offset of 0 is the top of the named scroll viewer.
            _scrollViewer.ScrollToVerticalOffset(0.0);
        }
        
        
        private void OnLinkTextClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The property pattern matches only a TextBlock whose Tag is a string. Any other
            // sender or Tag is ignored.
            if (sender is TextBlock { Tag: string url })
            {
                OnLinkClicked(url);
            }
        }

        private void OnLinkClicked(string url)
        {
            if (DataContext is TimelineExpViewModel viewModel && viewModel.Items != null)
            {
                // If several items share a URL, the first one wins. If none match, nothing is
                // invoked.
                var linkItem = viewModel.Items.FirstOrDefault(item => item.LinkUrl == url);

                if (linkItem != null)
                {
                    viewModel.OnLinkClick?.Invoke(linkItem);
                }
            }
        }

        private void OnTitleSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (sender is not TextBlock textBlock)
            {
                return;
            }

            var fontSize = textBlock.FontSize;
            var fontFamily = textBlock.FontFamily;

            // The typeface is built from the TextBlock's own font settings, so the measured height
            // matches what is rendered.
            var typeface = new Typeface(fontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
            // Setting MaxTextWidth to the block's current width makes the text wrap as it does on
            // screen. Height then gives the full wrapped height.
            var formattedText = new FormattedText(
                textBlock.Text,
                System.Globalization.CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight, typeface,
                fontSize, Brushes.Black, VisualTreeHelper.GetDpi(textBlock).PixelsPerDip)
            {
                MaxTextWidth = textBlock.ActualWidth
            };

            // For example, three 20px lines measure 60, which exceeds a MaxHeight of 40 and gets a
            // tooltip. If MaxHeight is unset it is infinity, so no tooltip is ever added.
            if (formattedText.Height > textBlock.MaxHeight)
            {
                // FindResource throws if "MultiLineToolTipStyle" cannot be found in the resource
                // lookup chain.
                var multiLineToolTips = new ToolTip()
                {
                    Content = textBlock.Text,
                    Style = (System.Windows.Style)this.FindResource("MultiLineToolTipStyle"),
                    Background = Brushes.Black,
                    Foreground = Brushes.White,

                    Padding = new System.Windows.Thickness(8, 6, 8, 6)
                };
                textBlock.ToolTip = multiLineToolTips;
            }
            else
            {
                // Clearing the tooltip when the text fits removes one left over from an earlier,
                // narrower size.
                textBlock.ToolTip = null;
            }
        }
    }

}
