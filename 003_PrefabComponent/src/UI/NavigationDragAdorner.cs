using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace PrefabComponent.UI;

public class NavigationDragAdorner : Adorner
{
    private readonly string _label;
    private readonly Brush _backgroundBrush;
    private readonly Brush _foregroundBrush;
    private readonly Brush _lineBrush;
    private Point _mousePosition;
    private readonly double _itemHeight;

    public NavigationDragAdorner(UIElement adornedElement, string label,
        double itemHeight,
        Brush backgroundBrush, Brush foregroundBrush, Brush lineBrush)
        : base(adornedElement)
    {
        _label = label;
        _itemHeight = itemHeight;
        _backgroundBrush = backgroundBrush;
        _foregroundBrush = foregroundBrush;
        _lineBrush = lineBrush;
        // Hit testing is turned off so the overlay never takes the pointer; otherwise drag-over
        // and drop events would land on the adorner instead of the entries beneath it.
        IsHitTestVisible = false;
    }

    /// <summary>
    /// 更新拖拽预览的位置与插入线位置<br />
    /// Updates the position of the drag preview and the insertion line position.
    /// </summary>
    /// <param name="mousePosition">当前鼠标在宿主容器中的坐标 / The current mouse position in the host container coordinate space.</param>
    /// <param name="insertLineY">插入线在容器中的 Y 坐标，为 -1 表示不显示 / The Y coordinate of the insertion line within the container. Pass -1 to hide it.</param>
    public void Update(Point mousePosition, double insertLineY)
    {
        _mousePosition = mousePosition;
        _insertLineY = insertLineY;
        InvalidateVisual();
    }

    /// <summary>
    /// Any negative value hides the line, not only -1, since OnRender draws it only when the value
    /// is zero or more.
    /// </summary>
    private double _insertLineY = -1;

    protected override void OnRender(DrawingContext drawingContext)
    {
        var bounds = new Rect(AdornedElement.RenderSize);
        // The strip is centred on the pointer: with an item height of 32 and pointer Y of 100, it
        // spans Y 84 to 116 across the full width.
        var previewRect = new Rect(bounds.Left, _mousePosition.Y - _itemHeight / 2,
            bounds.Width, _itemHeight);

        // 填充背景色 / Fill preview rect background
        drawingContext.DrawRectangle(_backgroundBrush, null, previewRect);

        // 绘制文字标签 / Draw label text
        var formatted = new FormattedText(_label,
            System.Globalization.CultureInfo.CurrentCulture,
            FlowDirection.LeftToRight,
            new Typeface("Microsoft YaHei"),
            13,
            _foregroundBrush,
            VisualTreeHelper.GetDpi(this).PixelsPerDip);
        // The label sits 16 units in from the left and is centred vertically inside the strip.
        drawingContext.DrawText(formatted,
            new Point(previewRect.Left + 16, previewRect.Top + (previewRect.Height - formatted.Height) / 2));

        // 绘制插入位置线 / Draw insertion indicator line
        if (_insertLineY >= 0)
        {
            var pen = new Pen(_lineBrush, 2);
            drawingContext.DrawLine(pen,
                new Point(bounds.Left, _insertLineY), new Point(bounds.Right, _insertLineY));
        }
    }
}
