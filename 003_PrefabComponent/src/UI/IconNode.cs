/*
 * Draws a tree-map cell itself in OnRender: a background fill, then, depending on the cell's
 * actual size, an icon alone, an icon with the node name, or an icon with the name and display
 * value, each stack centered in the cell. Assigning TreeMapNodeData copies the node model's name
 * and display value into NodeName and DisplayValue. Those two, like BackgroundColor, are
 * registered with AffectsRender, so each change schedules a new render. Every text is sized by a
 * binary search over font sizes against the box its layout allots it.
 */
using System;
using PrefabComponent.Model;
using PrefabComponent.Util.Style;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DrawingContext = System.Windows.Media.DrawingContext;
using Color = System.Windows.Media.Color;
using Privotec.UI;

namespace PrefabComponent.UI
{
    public class IconNode : UserControl
    {
        public static readonly DependencyProperty NodeNameProperty;
        public static readonly DependencyProperty DisplayValueProperty;
        public static readonly DependencyProperty BackgroundColorProperty;
        public static readonly DependencyProperty TreeMapNodeDataProperty;

        /// <summary>
        /// Bitmap used by all three layouts. While it is null, the icon-only layout draws just the
        /// background, and the other two give the icon zero size so the text is centered on its
        /// own.
        /// </summary>
        private BitmapImage _icon;

        static IconNode()
        {
            NodeNameProperty = DependencyProperty.Register("NodeName", typeof(string), typeof(IconNode),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

            DisplayValueProperty = DependencyProperty.Register("DisplayValue", typeof(string), typeof(IconNode),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

            BackgroundColorProperty = DependencyProperty.Register("BackgroundColor", typeof(Brush), typeof(IconNode), new FrameworkPropertyMetadata(Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender));

            // No AffectsRender here: the redraw comes through the callback, which sets NodeName
            // and DisplayValue, whose own metadata invalidates rendering.
            TreeMapNodeDataProperty = DependencyProperty.Register("TreeMapNodeData", typeof(TreeNode<IconNodeViewModel>), typeof(IconNode), new PropertyMetadata(null, PropertyChangedCallback));

            // Makes the control look up a default style keyed by the IconNode type rather than the
            // one for UserControl.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IconNode), new FrameworkPropertyMetadata(typeof(IconNode)));
        }

        /// <summary>
        /// Only a non-null TreeNode is copied, so setting TreeMapNodeData to null keeps the
        /// previous name and value. Value.NodeModel is read without checks, so a null Value or
        /// NodeModel throws here.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is IconNode node)
            {
                if (e.NewValue is TreeNode<IconNodeViewModel> newValue)
                {
                    node.SetNodeName(newValue.Value.NodeModel.NodeName);
                    node.SetDisplayValue(newValue.Value.NodeModel.DisplayValue);
                }
            }
        }

        private void SetNodeName(string nodeName)
        {
            NodeName = nodeName;
        }

        private void SetDisplayValue(string displayValue)
        {
            DisplayValue = displayValue;
        }

        public TreeNode<IconNodeViewModel> TreeMapNodeData
        {
            get => (TreeNode<IconNodeViewModel>)GetValue(TreeMapNodeDataProperty);
            set => SetValue(TreeMapNodeDataProperty, value);
        }

        public string NodeName
        {
            get => (string)GetValue(NodeNameProperty);
            set => SetValue(NodeNameProperty, value);
        }

        public string DisplayValue
        {
            get => (string)GetValue(DisplayValueProperty);
            set => SetValue(DisplayValueProperty, value);
        }

        public Brush BackgroundColor
        {
            get => (Brush)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }

        /// <summary>
        /// Each threshold test uses ||, so the smaller side picks the layout. A 200×50 cell fails
        /// the first test and passes the second because 50 &lt;= 60, so it gets the icon-only
        /// layout. A 150×150 cell passes none and gets all three pieces.
        /// </summary>
        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            double width = ActualWidth;
            double height = ActualHeight;

            // 绘制背景
            drawingContext.DrawRectangle(BackgroundColor, null, new Rect(0, 0, width, height));

            // The background is already drawn, so even cells of 30 or less on a side show their
            // colour.
            if (width <= 30 || height <= 30)
            {
                // 超小尺寸不绘制
                return;
            }
            else if (width <= 60 || height <= 60)
            {
                DrawIconCentered(drawingContext, width, height);
            }
            else if (width <= 100 || height <= 100)
            {
                DrawIconAndNameCentered(drawingContext, width, height);
            }
            else
            {
                DrawIconNameAndValueCentered(drawingContext, width, height);
            }
        }

        /// <summary>
        /// Fits the whole icon into the full cell with no padding, keeping its aspect ratio: a
        /// 32×16 icon in a 50×50 cell gets scale min(50/32, 50/16) = 1.5625 and is drawn 50×25 at
        /// (0, 12.5).
        /// </summary>
        private void DrawIconCentered(DrawingContext drawingContext, double width, double height)
        {
            if (_icon == null)
            {
                return;
            }

            // 绘制居中的图标
            double scale = Math.Min(width / _icon.Width, height / _icon.Height);
            double scaledIconWidth = _icon.Width * scale;
            double scaledIconHeight = _icon.Height * scale;
            double iconX = (width - scaledIconWidth) / 2;
            double iconY = (height - scaledIconHeight) / 2;

            DrawIcon(drawingContext, iconX, iconY, scaledIconWidth, scaledIconHeight);
        }

        /// <summary>
        /// Stacks icon, a 5-unit gap and the name inside 80% of each side, icon and name each
        /// limited to half that height, and centers the stack vertically. For an 80×80 cell and a
        /// 16×16 icon, maxWidth = maxHeight = 64 and scale = min(64/16, 64/16/2) = 2. That makes
        /// the icon 32×32 and leaves the name at most 32 tall.
        /// </summary>
        private void DrawIconAndNameCentered(DrawingContext drawingContext, double width, double height)
        {
            // 计算内边距
            double padding = 0.8;
            double maxWidth = width * padding;
            double maxHeight = height * padding;

            // 计算图标的缩放比例
            double scale = _icon == null ? 0 : Math.Min(maxWidth / _icon.Width, maxHeight / _icon.Height / 2); // 假设图标和文本各占一半
            // With no icon these are 0, but the 5-unit gap stays in the total, so the text starts
            // 5 below startY.
            double scaledIconWidth = (_icon?.Width ?? 0) * scale;
            double scaledIconHeight = (_icon?.Height ?? 0) * scale;

            // 格式化文本
            var formattedText = CreateFormattedText(NodeName, maxWidth, maxHeight / 2); // 文本占据一定比例的高度

            // 计算整体内容的高度
            double totalContentHeight = scaledIconHeight + 5 + formattedText.Height; // 5 是额外的空白间隔

            // 计算绘制的起始位置，使内容居中
            double startY = (height - totalContentHeight) / 2;

            // 绘制图标
            DrawIcon(drawingContext, (width - scaledIconWidth) / 2, startY, scaledIconWidth, scaledIconHeight);

            // 绘制文本
            double textY = startY + scaledIconHeight + 5; // 5是额外的空白间隔
            DrawText(drawingContext, formattedText, (width - formattedText.Width) / 2, textY);
        }

        /// <summary>
        /// Adds a value line under the name: the icon keeps half the padded height, and name and
        /// value get a quarter each. In a 200×200 cell the padded height is 160, so the icon is at
        /// most 80 and each text at most 40 tall. When the texts fit, the total is at most
        /// 80+5+40+40+5 = 170, starting 15 from the top.
        /// </summary>
        private void DrawIconNameAndValueCentered(DrawingContext drawingContext, double width, double height)
        {
            // 保留用于内边距，确保内容不会贴边
            double padding = 0.8;
            double maxWidth = width * padding;
            double maxHeight = height * padding;

            // 计算图标的缩放比例
            double scale = _icon == null ? 0 : Math.Min(maxWidth / _icon.Width, maxHeight / _icon.Height / 2); // 假设图标和文本各占一半
            double scaledIconWidth = (_icon?.Width ?? 0) * scale;
            double scaledIconHeight = (_icon?.Height ?? 0) * scale;

            // 格式化文本
            var formattedNameText = CreateFormattedText(NodeName, maxWidth, maxHeight / 4); // 假设每个文本占据 1/4 高度
            var formattedValueText = CreateFormattedText(DisplayValue, maxWidth, maxHeight / 4);

            // 计算整体内容的高度
            double totalContentHeight = scaledIconHeight + 5 + formattedNameText.Height + formattedValueText.Height + 5; // 5 是额外的空白间隔

            // 计算绘制的起始位置，使内容居中
            double startY = (height - totalContentHeight) / 2;

            // 绘制图标
            DrawIcon(drawingContext, (width - scaledIconWidth) / 2, startY, scaledIconWidth, scaledIconHeight);

            // 绘制文本
            double nameY = startY + scaledIconHeight + 5; // 5是额外的空白间隔
            double valueY = nameY + formattedNameText.Height + 5; // 5是额外的空白间隔
            DrawText(drawingContext, formattedNameText, (width - formattedNameText.Width) / 2, nameY);
            DrawText(drawingContext, formattedValueText, (width - formattedValueText.Width) / 2, valueY);
        }

        private void DrawIcon(DrawingContext drawingContext, double x, double y, double width, double height)
        {
            if (_icon != null)
            {
                drawingContext.DrawImage(_icon, new Rect(x, y, width, height));
            }
        }

        private void DrawText(DrawingContext drawingContext, FormattedText formattedText, double x, double y)
        {
            drawingContext.DrawText(formattedText, new Point(x, y));
        }

        /// <summary>
        /// Null text becomes empty, and only the font size varies, chosen for the given box. The
        /// DPI scale comes from this control so glyphs match its monitor. MaxTextWidth wraps the
        /// text if even the minimum size is too wide.
        /// </summary>
        private FormattedText CreateFormattedText(string text, double maxWidth, double maxHeight)
        {
            text = text ?? string.Empty;
            var typeface = new Typeface(new FontFamily(UIStyleHelper.TitleBarFontName), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
            Brush foregroundBrush = Theme.Brushes[BrushKeys.C2];
            return new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, AdjustFontSizeToFit(typeface, text, maxWidth, maxHeight), foregroundBrush, VisualTreeHelper.GetDpi(this).PixelsPerDip)
            {
                MaxTextWidth = maxWidth
            };
        }

        /// <summary>
        /// Binary search for the largest size from 8 to 48 whose single-line text fits both limits;
        /// the probes have no MaxTextWidth, so a chosen size never relies on wrapping. If sizes up
        /// to 30 fit, 28 fits, then 38.25, 33.125 and 30.5625 fail. 29.28125 and 29.921875 fit,
        /// after which the bounds cross and 29.921875 is returned.
        /// </summary>
        private double AdjustFontSizeToFit(Typeface typeface, string text, double availableWidth, double availableHeight)
        {
            double lowerBound = 8; // 最小字体大小
            double upperBound = 48; // 最大字体大小
            // If no size fits, even 8 fails, and 8 is returned, so text in a tiny area
            // comes out at the smallest size.
            double optimalFit = lowerBound; // 默认最小

            while (lowerBound <= upperBound)
            {
                double midPoint = (lowerBound + upperBound) / 2;
                // The black brush serves measuring only; drawn text uses the theme brush from
                // CreateFormattedText.
                var formattedText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, midPoint, Brushes.Black, VisualTreeHelper.GetDpi(this).PixelsPerDip);

                // 测量文本尺寸
                double width = formattedText.Width;
                double height = formattedText.Height;

                // 如果文本尺寸在允许的范围内
                if (width <= availableWidth && height <= availableHeight)
                {
                    optimalFit = midPoint;
                    lowerBound = midPoint + 0.5; // 保证至少有0.5的精度
                }
                else
                {
                    upperBound = midPoint - 0.5; // 保证至少有0.5的精度
                }
            }

            return optimalFit;
        }
    }
}
