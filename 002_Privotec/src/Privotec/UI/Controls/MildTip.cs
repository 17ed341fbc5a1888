using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// A small tip bubble over a target element: an icon of its kind, a text (given, or the string
    /// resource of TextKey) and an optional button. It closes by itself as CloseType says.
    /// </summary>
    public class MildTip
    {
        private readonly FrameworkElement _target;
        private Popup _popup;

        public MildTip(FrameworkElement targetUI)
        {
            _target = targetUI;
        }

        public DirectionType DirectionType { get; set; }

        public string TextKey { get; set; }

        public string Text { get; set; }

        public TipIconType TipTypeKey { get; set; }

        public BubbleCloseType CloseType { get; set; } = BubbleCloseType.WithTargetVisible | BubbleCloseType.WithLostFocus;

        /// <summary>
        /// Shift (x, y) of the tip from the place its direction gives.
        /// </summary>
        public (double, double) Offset { get; set; }

        public Button OperationButton { get; set; }

        /// <summary>
        /// Builds the bubble and shows it at the target.
        /// </summary>
        public void OpenTip()
        {
            if (_target == null)
            {
                return;
            }
            CloseTip();
            _popup = new Popup
            {
                PlacementTarget = _target,
                Placement = PlacementMode.Custom,
                CustomPopupPlacementCallback = PlacePopup,
                AllowsTransparency = true,
                StaysOpen = !CloseType.HasFlag(BubbleCloseType.WithLostFocus),
                Child = BuildBubble()
            };
            if (CloseType.HasFlag(BubbleCloseType.WithTargetVisible))
            {
                _target.IsVisibleChanged += OnTargetVisibleChanged;
            }
            if (CloseType.HasFlag(BubbleCloseType.WithTargetInVisibleTree))
            {
                _target.Unloaded += OnTargetUnloaded;
            }
            _popup.IsOpen = true;
        }

        private void CloseTip()
        {
            _target.IsVisibleChanged -= OnTargetVisibleChanged;
            _target.Unloaded -= OnTargetUnloaded;
            if (_popup != null)
            {
                _popup.IsOpen = false;
                _popup = null;
            }
        }

        private FrameworkElement BuildBubble()
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            var icon = new PrivotecIcon("TipIcon." + TipTypeKey) { Width = 14, Height = 14, Margin = new Thickness(0, 0, 6, 0) };
            icon.SetForegroundKey(BrushKeys.Information);
            panel.Children.Add(icon);
            var text = new TextBlock { VerticalAlignment = VerticalAlignment.Center, TextWrapping = TextWrapping.Wrap, MaxWidth = 280 };
            if (Text != null)
            {
                text.Text = Text;
            }
            else if (!string.IsNullOrEmpty(TextKey))
            {
                text.SetTextKey(TextKey);
            }
            text.SetForegroundKey(BrushKeys.C2);
            panel.Children.Add(text);
            if (OperationButton != null)
            {
                OperationButton.Margin = new Thickness(8, 0, 0, 0);
                panel.Children.Add(OperationButton);
            }
            var border = new Border { Child = panel, Padding = new Thickness(10, 6, 10, 6), CornerRadius = new CornerRadius(2), BorderThickness = new Thickness(1) };
            border.SetBackgroundKey(BrushKeys.F1);
            border.SetBorderBrushKey(BrushKeys.L2);
            return border;
        }

        private CustomPopupPlacement[] PlacePopup(Size popupSize, Size targetSize, Point offset)
        {
            // CenterTop: centred over the target, just above it.
            var point = new Point((targetSize.Width - popupSize.Width) / 2 + Offset.Item1, -popupSize.Height + Offset.Item2);
            return new[] { new CustomPopupPlacement(point, PopupPrimaryAxis.Horizontal) };
        }

        private void OnTargetVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!_target.IsVisible)
            {
                CloseTip();
            }
        }

        private void OnTargetUnloaded(object sender, RoutedEventArgs e)
        {
            CloseTip();
        }
    }
}
