/*
 * Draws a floating tip panel over the adorned element. The panel is a rounded background that
 * holds either a scaled icon or the first letter of a node name inside a translucent circle, with
 * the AcrossWrap control placed beside it on an inner Canvas. Callers set the content with
 * ShowIcon and then call UpdatePosition. UpdatePosition sizes the panel and centers it at the
 * bottom of the visible rectangle, moving it sideways when the mouse comes near. It then moves the
 * AcrossWrap and invalidates the adorner, so OnRender draws from the positions it just stored.
 */
using Privotec.UI;
using PrefabComponent.Util;
using PrefabComponent.Util.Style;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace PrefabComponent.UI
{
    /// <summary>
    /// 左右折返装饰器
    /// </summary>
    public class AcrossWrapAdorner : Adorner
    {
        private readonly VisualCollection _visuals; // 存储视觉元素。
        private readonly AcrossWrap _acrossWrap; // 绑定到_visuals的视觉元素（Tip,当前挂载控件的AcrossWrap）。
        private Size _initialSize; // AcrossWrap初始背景大小
        private Size _IconSize; // Icon大小（会缩放）
        private Point _gridPosition; // 装饰器背景的左上角坐标
        private Point _tipsPosition; // 装饰器中Tip的左上角坐标
        public Rect _acrossWrapRect; // AcrossWrap的区域，用于命中检测
        public Rect _gridRect; // 装饰器背景的区域（包括留白区域），用于命中检测
        private readonly Canvas _canvas; // 中间层Canvas
        private ImageSource? _iconImage; // Icon
        private bool _isShowIcon; // 是否显示Icon
        private double _margin; // 左右，上下边距
        private string _nodeName = string.Empty; // 节点名称

        public AcrossWrapAdorner(UIElement adornedElement, AcrossWrap acrossWrap, Size initialSize) : base(adornedElement)
        {
            // The collection makes the Canvas a visual child of this adorner, and GetVisualChild
            // and VisualChildrenCount expose that child to WPF layout and rendering.
            _visuals = new VisualCollection(this); // 初始化视觉元素集合
            _acrossWrap = acrossWrap;
            _initialSize = initialSize;
            _canvas = new Canvas(); // 初始化Canvas作为中间层。
            _visuals.Add(_canvas); // 将Canvas添加到_visuals集合中。

            _acrossWrap = acrossWrap; // AcrossWrap自身是一个canvas
            _canvas.Children.Add(_acrossWrap); // 将AcrossWrap添加到Canvas中。
        }

        // 重写获取视觉子元素的方法。
        protected override Visual GetVisualChild(int index)
        {
            return _visuals[index];
        }
        protected override int VisualChildrenCount => _visuals.Count;
        /// <summary>
        /// 是否显示Icon
        /// </summary>
        public void ShowIcon(ImageSource? icon, bool isShowIcon, string name)
        {
            // These values are only stored here and nothing is redrawn. They take effect at the
            // next UpdatePosition, which reads them through GetIconWidth and then invalidates.
            _iconImage = icon;
            _isShowIcon = isShowIcon;
            _nodeName = name;
        }
        /// <summary>
        /// 移动AcrossWrap到指定位置
        /// </summary>
        /// <param name="position"></param>
        public void MoveAcrossWrapTo(Point position)
        {
            // 设置_acrossWrap的位置为position。
            Canvas.SetLeft(_acrossWrap, position.X);
            Canvas.SetTop(_acrossWrap, position.Y);
        }

        /// <summary>
        /// 获取/更新adorner背景位置
        /// </summary>
        public void UpdatePosition(Point mousePosition, Rect visibleRect, double margin)
        {
            var width = visibleRect.Width;
            var height = visibleRect.Height;
            // The margin is stored before GetIconWidth runs, because the width of the text icon
            // adds twice this margin.
            _margin = margin;

            var xCenter = width / 2;

            var iconWidth = GetIconWidth();
            var gridWidth = _initialSize.Width + iconWidth;
            var gridHeight = _initialSize.Height;

            // Worked example: a visible rect of (0,0,400,300), margin 10, initial size 100x40 and
            // icon width 30 give a grid width of 130, the grid at (135,250) and the tip at
            // (175,255).
            _gridPosition = new Point(visibleRect.X + (width - gridWidth) / 2, visibleRect.Y + height - gridHeight - margin);
            _tipsPosition = new Point(_gridPosition.X + iconWidth + margin, _gridPosition.Y + 5);

            _gridRect = new Rect(_gridPosition.X, _gridPosition.Y, gridWidth, gridHeight);
            var gridInflateRect = _gridRect;
            // The hit zone grows by 20 on every side, so in the example it spans from (115,230) to
            // (285,310).
            gridInflateRect.Inflate(20, 20);

            mousePosition.X = MathHelper.PixelAlign(mousePosition.X);
            mousePosition.Y = MathHelper.PixelAlign(mousePosition.Y);

            if (gridInflateRect.Contains(mousePosition))
            {
                // A mouse left of width/2 moves the panel to X = width - gridWidth (270 in the
                // example, tip at 310). A mouse right of it moves the panel to X = margin (10, tip
                // at 50). A mouse exactly at width/2 keeps the centered position.
                if (mousePosition.X < xCenter)
                {
                    _gridPosition = new Point(width - gridWidth, _gridPosition.Y);

                    _tipsPosition = new Point(_gridPosition.X + iconWidth + margin, _gridPosition.Y + 5);

                    _gridRect = new Rect(_gridPosition.X, _gridPosition.Y, gridWidth, gridHeight);
                }
                else if (mousePosition.X > xCenter)
                {
                    _gridPosition = new Point(margin, _gridPosition.Y);
                    _tipsPosition = new Point(_gridPosition.X + iconWidth + margin, _gridPosition.Y + 5);

                    _gridRect = new Rect(_gridPosition.X, _gridPosition.Y, gridWidth, gridHeight);
                }
            }
            // The AcrossWrap follows the tip position, and the invalidation makes OnRender draw
            // the background at the new grid rectangle.
            MoveAcrossWrapTo(_tipsPosition);
            InvalidateVisual(); // 触发重绘
        }

        /// <summary>
        /// 获取Icon图片的宽度（默认为原图片的0.7）
        /// </summary>
        public double GetIconWidth()
        {
            // The icon is fitted inside 70% of the initial size with its aspect ratio kept. For
            // example, 100x40 with a 56x56 image gives a scale of min(70/56, 28/56) = 0.5, so the
            // icon is 28x28 and the width is 28.
            var maxWidth = _initialSize.Width * 0.7;
            var maxHeight = _initialSize.Height * 0.7;
            if (_iconImage != null && _isShowIcon)
            {
                var scale = Math.Min(maxWidth / _iconImage.Width, maxHeight / _iconImage.Height); // 计算缩放比例
                // The _IconSize set here is the size DrawIcon later uses for the drawn image.
                _IconSize = new Size(_iconImage.Width * scale, _iconImage.Height * scale);
            }
            else
            {
                // Without a shown icon, the width comes from the first letter measured at size 20:
                // the circle radius plus twice the current margin. An empty name measures an empty
                // string.
                var text = _nodeName.Length > 0 ? _nodeName.Substring(0, 1) : string.Empty;
                var formattedText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight, new Typeface(UIStyleHelper.TitleBarFontName), 20, Theme.Brushes[BrushKeys.C2], VisualTreeHelper.GetDpi(this).PixelsPerDip);
                var circleRadius = (Math.Max(formattedText.Width, formattedText.Height) + 4) / 2;  // 半径为最大边长的一半, 4为额外空间
                _IconSize = new Size(circleRadius + _margin * 2, formattedText.Height);
            }
            return _IconSize.Width;
        }

        // 重写ArrangeOverride，用于排列Canvas，不会产生吞噬鼠标事件
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Arranging the Canvas over the whole adorner makes the Canvas.Left and Canvas.Top
            // values set in MoveAcrossWrapTo relative to the adorned element's origin.
            if (_canvas != null)
            {
                // 排列Canvas为整个装饰器的大小。
                _canvas.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));
            }

            return finalSize;
        }
        // 重写HitTestCore，不参与命中测试，不吞噬鼠标事件
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            return null;
        }

        /// <summary>
        /// 绘制背景，Icon或文字
        /// </summary>
        private void DrawIconOrText(DrawingContext drawingContext)
        {
            DrawBackground(drawingContext, _gridRect);
            // This uses the same condition as GetIconWidth, so the drawn content matches the width
            // reserved for it.
            if (_isShowIcon && _iconImage != null)
            {
                DrawIcon(drawingContext);
            }
            else
            {
                DrawText(drawingContext);
            }
        }
        private void DrawIcon(DrawingContext drawingContext)
        {
            // 绘制Icon
            drawingContext.DrawImage(_iconImage, 
                new Rect(new Point(_gridPosition.X + 3, _gridPosition.Y + (_gridRect.Height - _IconSize.Height) / 2), _IconSize));
        }

        private void DrawText(DrawingContext drawingContext)
        {
            // 如果没有图片来或者不显示图片，则绘制文字
            var text = _nodeName.Length > 0 ? _nodeName.Substring(0, 1) : string.Empty;
            var formattedText = new FormattedText(text, System.Globalization.CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight, new Typeface(UIStyleHelper.TitleBarFontName), 20, Theme.Brushes[BrushKeys.C2], VisualTreeHelper.GetDpi(this).PixelsPerDip);

            // The brush is cloned, so setting the opacity changes a private copy and not the
            // shared theme brush.
            var circleBrush = Theme.Brushes[BrushKeys.Gray1].Clone();
            circleBrush.Opacity = 0.3;

            var xMargin = 4;
            // The letter is centered horizontally in the icon column, which runs from the grid's
            // left edge to the tip's left edge (icon width plus margin). It is centered vertically
            // in the grid.
            var x = _gridRect.X + (_tipsPosition.X - _gridPosition.X - formattedText.Width) / 2;
            var y = _gridRect.Y + (_gridRect.Height - formattedText.Height) / 2;
            var centerX = x + formattedText.Width / 2;
            var centerY = y + formattedText.Height / 2;
            // This radius formula matches GetIconWidth, so the circle fits the width reserved
            // there.
            var circleRadius = (Math.Max(formattedText.Width, formattedText.Height) + xMargin) / 2;  // 半径为最大边长的一半, xMargin为额外空间
            drawingContext.DrawEllipse(circleBrush, null, new Point(centerX, centerY), circleRadius, circleRadius);
            drawingContext.DrawText(formattedText, new Point(x, y));
        }

        private void DrawBackground(DrawingContext drawingContext, Rect rect)
        {
            // This records the rectangle actually drawn, so _acrossWrapRect reflects the last
            // render and not the last UpdatePosition call.
            _acrossWrapRect = rect;
            drawingContext.DrawRoundedRectangle(Theme.Brushes[BrushKeys.F4], null, rect, 5, 5);
        }

        // 重写OnRender方法用于Adorner渲染
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            DrawIconOrText(drawingContext);
        }
    }
}
