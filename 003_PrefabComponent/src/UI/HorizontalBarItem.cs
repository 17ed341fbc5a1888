/*
 * Draws one horizontal stacked bar in OnRender from a list of value models, with each nonzero
 * value becoming a segment whose width is its share of the available width. Most dependency
 * properties are bound through SetupBindings whenever the data context becomes a
 * BaseHorizontalBarItemModel. Only BarDataList, Direction and ValueFormatter have a change
 * callback that requests a redraw; the other properties take effect at the next render. Segments
 * can be rectangles or slanted trapezoids, and the total and per-segment values can be drawn as
 * text. Hovering opens a single reused tooltip whose content comes from a supplied callback or
 * from a list built out of the data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using PrefabComponent.Base;
using PrefabComponent.Model.HorizontalBar;
using Privotec.UI;
using PrefabComponent.Util.Style;

namespace PrefabComponent.UI;

/// <summary>
/// 代表图表中的一个横向条形项，包含一组堆叠的数据和方向等属性。
/// </summary>
public class HorizontalBarItem : BasePrefab
{
    /// <summary>
    /// 堆叠数据依赖属性，用于存储多个 BarItem。
    /// </summary>
    public static readonly DependencyProperty BarDataProperty = DependencyProperty.Register(
            nameof(BarDataList),
            typeof(List<HorizontalBarItemModel>),
            typeof(HorizontalBarItem),
            new PropertyMetadata(null, OnDataChanged));

    /// <summary>
    /// 获取或设置横向条形图中每个条形项的列表。
    /// </summary>
    public List<HorizontalBarItemModel> BarDataList
    {
        // The redraw callback fires only when a different list instance is assigned; adding to or
        // changing items in the same list does not invalidate the visual.
        get => (List<HorizontalBarItemModel>)GetValue(BarDataProperty);
        set => SetValue(BarDataProperty, value);
    }

    /// <summary>
    /// 条形图方向的依赖属性，默认为从左到右。
    /// </summary>
    public static readonly DependencyProperty DirectionProperty =
        DependencyProperty.Register(
            nameof(Direction),
            typeof(BarDirection),
            typeof(HorizontalBarItem),
            new PropertyMetadata(BarDirection.LeftToRight, OnDataChanged));

    /// <summary>
    /// 获取或设置条形图的渲染方向，例如从左到右或从右到左。
    /// </summary>
    public BarDirection Direction
    {
        // LeftToRight starts drawing at x = 0 and moves right. Any other value starts at
        // ActualWidth and places each segment to the left of the previous one.
        get => (BarDirection)GetValue(DirectionProperty);
        set => SetValue(DirectionProperty, value);
    }

    /// <summary>
    /// 获取或设置条形图的圆角半径，控制条形边角的圆滑程度。
    /// </summary>
    public static readonly DependencyProperty CornerRadiusProperty =
        DependencyProperty.Register(
            nameof(CornerRadius),
            typeof(int),
            typeof(HorizontalBarItem),
            new PropertyMetadata(5));

    /// <summary>
    /// 获取或设置条形图的圆角半径，控制条形边角的圆滑程度。
    /// </summary>
    public int CornerRadius
    {
        get => (int)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    /// <summary>
    /// 子组件之间的间距依赖属性，默认值为 0。
    /// </summary>
    public static readonly DependencyProperty ChildPaddingProperty =
        DependencyProperty.Register(
            nameof(ChildPadding),
            typeof(int),
            typeof(HorizontalBarItem),
            new PropertyMetadata(0));

    /// <summary>
    /// 获取或设置条形图中子元素之间的间距。
    /// </summary>
    public int ChildPadding
    {
        // This amount is subtracted from each segment's drawn width and then added back when
        // advancing, so it becomes the gap between segments while the pitch stays the raw width.
        get => (int)GetValue(ChildPaddingProperty);
        set => SetValue(ChildPaddingProperty, value);
    }

    /// <summary>
    /// 图表的缩放比例依赖属性，默认值为 1。
    /// </summary>
    public static readonly DependencyProperty ZoomProperty = DependencyProperty.Register(
            nameof(Zoom),
            typeof(double),
            typeof(HorizontalBarItem),
            new PropertyMetadata(1.0));

    /// <summary>
    /// 获取或设置条形图的缩放比例，用于控制整体宽度缩放。
    /// </summary>
    public double Zoom
    {
        // Multiplies the available width before rounding; for example, an available width of 200
        // with Zoom 0.5 gives a 100-wide block to share among the segments.
        get => (double)GetValue(ZoomProperty);
        set => SetValue(ZoomProperty, value);
    }

    /// <summary>
    /// 获取或设置一个值，指示是否在右侧显示总和值。
    /// </summary>
    public static readonly DependencyProperty IsShowTotalValueProperty = DependencyProperty.Register(
            nameof(IsShowTotalValue),
            typeof(bool),
            typeof(HorizontalBarItem),
            new PropertyMetadata(false));

    /// <summary>
    /// 获取或设置一个值，指示是否在右侧显示总和值。
    /// </summary>
    public bool IsShowTotalValue
    {
        // When true, the width of the total text plus TextPadding is reserved on the right, and
        // the total is drawn after the last segment.
        get => (bool)GetValue(IsShowTotalValueProperty);
        set => SetValue(IsShowTotalValueProperty, value);
    }

    /// <summary>
    /// 获取或设置一个值，指示是否在条形上显示单独值。
    /// </summary>
    public static readonly DependencyProperty IsShowBarValueProperty = DependencyProperty.Register(
            nameof(IsShowBarValue),
            typeof(bool),
            typeof(HorizontalBarItem),
            new PropertyMetadata(false));

    /// <summary>
    /// 获取或设置一个值，指示是否在条形上显示单独值。
    /// </summary>
    public bool IsShowBarValue
    {
        // When true, each segment's value is drawn centred inside that segment.
        get => (bool)GetValue(IsShowBarValueProperty);
        set => SetValue(IsShowBarValueProperty, value);
    }

    /// <summary>
    /// 文本内边距依赖属性，默认值为 3。
    /// </summary>
    public static readonly DependencyProperty TextPaddingProperty =
        DependencyProperty.Register(
            nameof(TextPadding),
            typeof(int),
            typeof(HorizontalBarItem),
            new PropertyMetadata(3));

    /// <summary>
    /// 获取或设置条形图中文本与其他元素的间距。
    /// </summary>
    public int TextPadding
    {
        // This is the gap between the last segment and the total text, and it is also part of the
        // reserved width.
        get => (int)GetValue(TextPaddingProperty);
        set => SetValue(TextPaddingProperty, value);
    }

    /// <summary>
    /// 文本大小依赖属性，默认值为 10。
    /// </summary>
    public static readonly DependencyProperty TextSizeProperty = DependencyProperty.Register(
            nameof(TextSize),
            typeof(int),
            typeof(HorizontalBarItem),
            new PropertyMetadata(10));

    /// <summary>
    /// 获取或设置条形图中显示文字的大小。
    /// </summary>
    public int TextSize
    {
        // The em size used for both the total text and each segment's text.
        get => (int)GetValue(TextSizeProperty);
        set => SetValue(TextSizeProperty, value);
    }

    /// <summary>
    /// 最小条形宽度依赖属性，默认值为 40。
    /// </summary>
    public static readonly DependencyProperty MinBarWidthProperty =
        DependencyProperty.Register(
            nameof(MinBarWidth),
            typeof(int),
            typeof(HorizontalBarItem),
            new PropertyMetadata(40));

    /// <summary>
    /// 获取或设置条形图中条形的最小宽度。
    /// </summary>
    public int MinBarWidth
    {
        // A floor applied to each segment's proportional width before ChildPadding is subtracted;
        // raising a segment to it also shrinks the width left for later segments.
        get => (int)GetValue(MinBarWidthProperty);
        set => SetValue(MinBarWidthProperty, value);
    }

    /// <summary>
    /// 总计值格式化字符串的依赖属性，默认为空字符串。
    /// </summary>
    public static readonly DependencyProperty ValueFormatterProperty =
        DependencyProperty.Register(
            nameof(ValueFormatter),
            typeof(string),
            typeof(HorizontalBarItem),
            new PropertyMetadata(string.Empty, OnDataChanged));

    /// <summary>
    /// 获取或设置总计值的格式化字符串，用于控制显示格式。
    /// </summary>
    public string ValueFormatter
    {
        // Used as a composite format string, but the value is passed already converted to a
        // string, so only surrounding text such as "{0} kg" changes the output and numeric
        // specifiers have no effect.
        get => (string)GetValue(ValueFormatterProperty);
        set => SetValue(ValueFormatterProperty, value);
    }

    /// <summary>
    /// 是否显示悬浮提示依赖属性，默认为 true。
    /// </summary>
    public static readonly DependencyProperty IsShowTipsProperty =
        DependencyProperty.Register(
            nameof(IsShowTips),
            typeof(bool),
            typeof(HorizontalBarItem),
            new PropertyMetadata(true));

    /// <summary>
    /// 获取或设置是否显示悬浮提示。
    /// </summary>
    public bool IsShowTips
    {
        // Checked only on MouseEnter.
        get => (bool)GetValue(IsShowTipsProperty);
        set => SetValue(IsShowTipsProperty, value);
    }

    /// <summary>
    /// 条形图类型，默认为0，1-变种梯形条
    /// </summary>
    public static readonly DependencyProperty BarTypeProperty =
        DependencyProperty.Register(
            nameof(BarType),
            typeof(int),
            typeof(HorizontalBarItem),
            new PropertyMetadata(0));

    /// <summary>
    /// 获取或设置条形图类型。
    /// 默认情况下，BarType 的值为 0。
    /// </summary>
    public int BarType
    {
        // Value 1 draws slanted segments, but only when more than one nonzero item exists; any
        // other value draws rectangles.
        get => (int)GetValue(BarTypeProperty);
        set => SetValue(BarTypeProperty, value);
    }

    /// <summary>
    /// 悬浮提示回调的依赖属性，默认为 null。
    /// </summary>
    public static readonly DependencyProperty GetHoverTipsProperty =
        DependencyProperty.Register(
            nameof(GetHoverTips),
            typeof(Func<HorizontalBarItem, StackPanel>),
            typeof(HorizontalBarItem),
            new PropertyMetadata(null));

    /// <summary>
    /// 获取或设置鼠标悬停时显示的提示信息。
    /// </summary>
    public Func<HorizontalBarItem, StackPanel> GetHoverTips
    {
        // When set and returning non-null, its panel replaces the default tooltip list.
        get => (Func<HorizontalBarItem, StackPanel>)GetValue(GetHoverTipsProperty);
        set => SetValue(GetHoverTipsProperty, value);
    }

    /// <summary>
    /// bardata 格式化器
    /// </summary>
    public static readonly DependencyProperty FormatDisplayValueProperty =
    DependencyProperty.Register(
        nameof(FormatDisplayValue),
        typeof(Func<double, string>),
        typeof(HorizontalBarItem),
        new PropertyMetadata(null));

    /// <summary>
    /// bardata 格式化器
    /// </summary>
    public Func<double, string> FormatDisplayValue
    {
        // When set and returning non-null, its text wins over the ValueFormatter result for the
        // total, for each segment and for the tooltip lines.
        get => (Func<double, string>)GetValue(FormatDisplayValueProperty);
        set => SetValue(FormatDisplayValueProperty, value);
    }

    /// <summary>
    /// bardata 显示颜色
    /// </summary>
    public static readonly DependencyProperty DisplayValueColorProperty =
        DependencyProperty.Register(
            nameof(DisplayValueColor),
            typeof(string),
            typeof(HorizontalBarItem),
            new PropertyMetadata(string.Empty));

    /// <summary>
    /// bardata 显示颜色
    /// </summary>
    public string DisplayValueColor
    {
        // A key into Theme.Brushes for all value text; an empty string falls back to C1.
        get => (string)GetValue(DisplayValueColorProperty);
        set => SetValue(DisplayValueColorProperty, value);
    }

    /// <summary>
    /// 显示隐藏阈值
    /// </summary>
    public static readonly DependencyProperty ShowCornerMiniWidthProperty =
        DependencyProperty.Register(
            nameof(ShowCornerMiniWidth),
            typeof(double),
            typeof(HorizontalBarItem),
            new PropertyMetadata(0.0));

    /// <summary>
    /// 显示隐藏阈值
    /// </summary>
    public double ShowCornerMiniWidth
    {
        get => (double)GetValue(ShowCornerMiniWidthProperty);
        set => SetValue(ShowCornerMiniWidthProperty, value);
    }

    //  条形图名字
    public static readonly DependencyProperty LegendNameProperty = DependencyProperty.Register(
        nameof(LegendName),
        typeof(string),
        typeof(HorizontalBarItem),
        new PropertyMetadata(string.Empty));

    public string LegendName
    {
        get => (string) GetValue(LegendNameProperty);
        set => SetValue(LegendNameProperty, value);
    }

    // 条形图名字颜色
    public static readonly DependencyProperty LegendNameColorProperty = DependencyProperty.Register(
        nameof(LegendNameColor),
        typeof(string),
        typeof(HorizontalBarItem),
        new PropertyMetadata(BrushKeys.C1));

    public string LegendNameColor
    {
        get => (string) GetValue(LegendNameColorProperty);
        set => SetValue(LegendNameColorProperty, value);
    }

    /// <summary>
    /// One tooltip instance serves every hover; MouseEnter closes it, retargets it and reopens it.
    /// </summary>
    private readonly ToolTip _sharedToolTip = new();

    public HorizontalBarItem()
    {
        // Geometry edges of this element are drawn without anti-aliasing.
        RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
        RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.HighQuality);
        MouseEnter += BarChartControl_MouseEnter;
        MouseLeave += BarChartControl_MouseLeave;
        // Bindings are installed only from this handler, so they exist once a suitable data
        // context arrives.
        DataContextChanged += BarChartControl_DataContextChanged;
        // 添加默认值
        MinHeight = 20;
    }

    private void BarChartControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        // Other contexts, null included, leave whatever bindings are already set untouched.
        if (e.NewValue is BaseHorizontalBarItemModel context)
        {
            SetupBindings(context);
        }
    }

    private void SetupBindings(object newDataContext)
    {
        SetBinding(ZoomProperty, "ItemStyle.Zoom", newDataContext, BindingMode.Default);
        SetBinding(IsShowTotalValueProperty, "ItemStyle.IsShowTotalValue", newDataContext, BindingMode.Default);
        SetBinding(IsShowBarValueProperty, "ItemStyle.IsShowBarValue", newDataContext, BindingMode.Default);
        SetBinding(DirectionProperty, "ItemStyle.Direction", newDataContext, BindingMode.Default);
        SetBinding(CornerRadiusProperty, "ItemStyle.CornerRadius", newDataContext, BindingMode.Default);
        SetBinding(ChildPaddingProperty, "ItemStyle.ChildPadding", newDataContext, BindingMode.Default);
        SetBinding(TextPaddingProperty, "ItemStyle.TextPadding", newDataContext, BindingMode.Default);
        SetBinding(TextSizeProperty, "ItemStyle.TextSize", newDataContext, BindingMode.Default);
        SetBinding(MinBarWidthProperty, "ItemStyle.MinBarWidth", newDataContext, BindingMode.Default);
        // Bar height comes from the model, but the MinHeight of 20 set in the constructor means
        // any value below 20 still lays out 20 high.
        SetBinding(HeightProperty, "ItemStyle.BarHeight", newDataContext, BindingMode.Default);
        SetBinding(BarDataProperty, "StackedData", newDataContext, BindingMode.Default);
        SetBinding(ValueFormatterProperty, "ItemStyle.ValueFormatter", newDataContext, BindingMode.Default);
        SetBinding(IsShowTipsProperty, "ItemStyle.IsShowTips", newDataContext, BindingMode.Default);
        SetBinding(BarTypeProperty, "ItemStyle.BarType", newDataContext, BindingMode.Default);
        SetBinding(GetHoverTipsProperty, "GetHoverTips", newDataContext, BindingMode.Default);
        SetBinding(FormatDisplayValueProperty, "FormatDisplayValue", newDataContext, BindingMode.Default);
        SetBinding(DisplayValueColorProperty, "DisplayValueColor", newDataContext, BindingMode.Default);
        SetBinding(ShowCornerMiniWidthProperty, "ShowCornerMiniWidth", newDataContext, BindingMode.Default);
        SetBinding(LegendNameProperty, "LegendName", newDataContext, BindingMode.Default);
        SetBinding(LegendNameColorProperty, "BarNameColorKey", newDataContext, BindingMode.Default);
    }

    /// <summary>
    /// Shared by the three properties that need an immediate redraw.
    /// </summary>
    private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is HorizontalBarItem control)
        {
            control.InvalidateVisual();
        }
    }

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);

        // A null or empty list draws nothing at all, not even the total text.
        if (BarDataList == null || BarDataList.Count == 0)
        {
            return;
        }

        // Zero values are dropped, so they get neither a segment nor the minimum width, while NaN
        // values pass this filter. The total sums absolute values; for example, 3, -1 and 0 leave
        // two items with a total of 4.
        var items = BarDataList.Where(x => x.BarData != 0).ToList();
        var total = items.Sum(x => Math.Abs(x.BarData));
        // Any NaN makes the sum NaN, and it is then replaced by the count of the whole unfiltered
        // list; for example, [NaN, 2] gives a total of 2.
        total = double.IsNaN(total) ? BarDataList.Count : total;
        var typeface = UIStyleHelper.TitleBarFontName;

        string formattedTotal = string.IsNullOrEmpty(this.ValueFormatter) ? $"{total}" : string.Format(this.ValueFormatter, $"{total}");
        // A non-null result from the callback replaces the formatted total.
        formattedTotal = (FormatDisplayValue?.Invoke(total) ?? formattedTotal);

        var formattedText = new FormattedText(
            formattedTotal,
            CultureInfo.CurrentCulture,
            FlowDirection.LeftToRight,
            new Typeface(typeface),
            this.TextSize,
            Theme.Brushes[string.IsNullOrEmpty(DisplayValueColor) ? BrushKeys.C1 : DisplayValueColor],
            VisualTreeHelper.GetDpi(this).PixelsPerDip
        );

        double availableWidth = ActualWidth;
        if (IsShowTotalValue)
        {
            // Keeps room for the total text so that the segments plus the total fit in
            // ActualWidth.
            availableWidth = ActualWidth - formattedText.Width - TextPadding;
        }

        // Rounded to whole pixels before the widths are shared out.
        var blockWidth = Math.Round((availableWidth * Zoom));

        #region 函数 自适应宽度
        // Returns the drawn width plus ChildPadding for either BarType, which equals the raw
        // proportional width, so the next segment starts exactly one padding past this one's drawn
        // edge.
        double GetAdvance(double barWidth)
        {
            if (BarType == 1)
            {
                return barWidth + ChildPadding;
            }

            return barWidth + ChildPadding;
        }

        // The result is the share of remainWidth, raised to MinBarWidth, replaced for NaN, reduced
        // by ChildPadding, clamped at 0 and rounded. For example, value 3, total 4, remainWidth
        // 200 and padding 2 give 150 and then 148. Because total stays fixed while the remaining
        // width shrinks after each minimum-width segment, later shares are computed from less
        // space.
        double GetBarWidth(double dataValue, double total, double remainWidth)
        {
            var barWidth = Math.Abs(dataValue) / total * remainWidth;
            if (barWidth < MinBarWidth)
            {
                barWidth = MinBarWidth;
            }

            if (double.IsNaN(barWidth))
            {
                // A NaN value gives a NaN share, which the floor test above does not catch. Here
                // the unzoomed available width divided by total is used, and the floor is skipped.
                barWidth = availableWidth / total;
            }

            return Math.Round(barWidth - ChildPadding > 0 ? barWidth - ChildPadding : 0);
        }
        #endregion

        // 计算倾斜偏移量（与倾斜角度和条形高度相关）
        double angleRad = 30 * Math.PI / 180;
        double slantOffset = 0;

        if (BarType == 1 && items.Count > 1)
        {
            // tan 30° is about 0.577, so a bar 20 high slants its edges by about 11.5 pixels.
            slantOffset = Math.Tan(angleRad) * ActualHeight;
        }

        // In the reverse direction x marks the right edge of the next segment rather than its left
        // edge.
        var x = Direction == BarDirection.LeftToRight ? 0 : ActualWidth;
        // Shrinks only when a segment was raised to MinBarWidth. For example, with block 200,
        // minimum 40 and values 1 and 9, the first share of 20 becomes 40 and leaves 160, so the
        // second gets 144 and the segments cover 184 rather than 200.
        var remainprogress = blockWidth;
        for (var i = 0; i < items.Count; i++)
        {
            var baritem = items[i];
            // The width is computed from the remaining width before this item's own shrink step
            // below.
            var width = GetBarWidth(baritem.BarData, total, remainprogress);
            // 处理最小宽度的情况
            if (Math.Abs(baritem.BarData) / total * remainprogress < MinBarWidth)
            {
                // The remaining width shrinks by MinBarWidth whenever the raw share was raised to
                // the minimum, whatever the ChildPadding.
                remainprogress -= MinBarWidth;
            }

            // 根据方向计算条形图的起始位置
            var currentX = Direction == BarDirection.LeftToRight ? x : x - width;

            // 获取条形图的画刷
            Brush barBrush = Theme.Brushes[baritem.BarColorKey];

            // 绘制条形图
            var text = double.IsNaN(baritem.BarData) ? "-" : $"{baritem.BarData}";

            // The "-" for NaN appears only without a formatter; with a formatter the value's own
            // string text is inserted instead.
            var formattedBarText = string.IsNullOrEmpty(this.ValueFormatter) ? text : string.Format(this.ValueFormatter, $"{baritem.BarData}");
            formattedBarText = (FormatDisplayValue?.Invoke(baritem.BarData) ?? formattedBarText);

            var formattedBarvText = new FormattedText(
                formattedBarText,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface(typeface),
                this.TextSize,
                Theme.Brushes[string.IsNullOrEmpty(DisplayValueColor) ? BrushKeys.C1 : DisplayValueColor],
                VisualTreeHelper.GetDpi(this).PixelsPerDip
            );

            // A new closed, filled figure is built for each segment.
            var geometry = new StreamGeometry();

            // 使用 StreamGeometryContext 绘制变种梯形
            if (BarType == 1 && items.Count > 1)
            {
                // The first item has a vertical left edge, and its bottom-right corner is pulled
                // left by slantOffset. In the reverse direction this first item is still drawn
                // with its vertical edge on its own left.
                if (i == 0)
                {
                    // 最左侧块：左边垂直，右边倾斜
                    using (StreamGeometryContext context = geometry.Open())
                    {
                        // The half-pixel offsets move the top edge down to 0.5 and the bottom edge
                        // up to ActualHeight - 0.5.
                        context.BeginFigure(new Point(currentX + 0.5, 0.5), true, true);
                        context.LineTo(new Point(currentX + width + 0.5, 0.5), true, false);
                        context.LineTo(new Point(currentX + width - slantOffset + 0.5, ActualHeight - 0.5), true, false);
                        context.LineTo(new Point(currentX + 0.5, ActualHeight - 0.5), true, false);
                    }
                }
                else if (i == items.Count - 1)
                {
                    // 最右侧块：左边倾斜，右边垂直
                    using (StreamGeometryContext context = geometry.Open())
                    {
                        // The top-left corner moves right by slantOffset, so this left edge runs
                        // parallel to the previous segment's slanted right edge. The gap between
                        // the two is then ChildPadding plus slantOffset wide at every height, for
                        // example 2 + 11.5 at a height of 20.
                        context.BeginFigure(new Point(currentX + slantOffset + 0.5, 0.5), true, true);
                        context.LineTo(new Point(currentX + width + 0.5, 0.5), true, false);
                        context.LineTo(new Point(currentX + width + 0.5, ActualHeight - 0.5), true, false);
                        context.LineTo(new Point(currentX + 0.5, ActualHeight - 0.5), true, false);
                    }
                }
                else
                {
                    // 中间块：两边都倾斜
                    using (StreamGeometryContext context = geometry.Open())
                    {
                        // Both side edges slant the same way, so a middle segment is a
                        // parallelogram that is as wide as width at both its top and its bottom.
                        context.BeginFigure(new Point(currentX + slantOffset + 0.5, 0.5), true, true);
                        context.LineTo(new Point(currentX + width + 0.5, 0.5), true, false);
                        context.LineTo(new Point(currentX + width - slantOffset + 0.5, ActualHeight - 0.5), true, false);
                        context.LineTo(new Point(currentX + 0.5, ActualHeight - 0.5), true, false);
                    }
                }
            }
            else
            {
                // 默认矩形绘制（普通进度条）
                using (StreamGeometryContext context = geometry.Open())
                {
                    // A plain rectangle of the computed width spanning the full height.
                    context.BeginFigure(new Point(currentX + 0.5, 0.5), true, true);
                    context.LineTo(new Point(currentX + width + 0.5, 0.5), true, false);
                    context.LineTo(new Point(currentX + width + 0.5, ActualHeight - 0.5), true, false);
                    context.LineTo(new Point(currentX + 0.5, ActualHeight - 0.5), true, false);
                }
            }

            // The segment is filled with its brush and drawn with no outline pen.
            drawingContext.DrawGeometry(barBrush, null, geometry);

            // 绘制条形值文字
            if (IsShowBarValue)
            {
                // Centres the text on the segment; for example, at x 0 with width 148 and text 20
                // wide, it starts at 64.
                double barTextX = currentX + width / 2 - Math.Round(formattedBarvText.Width) / 2;
                // Vertically centred and rounded to a whole pixel.
                double barTextY = Math.Round((ActualHeight - formattedBarvText.Height) / 2);
                drawingContext.DrawText(formattedBarvText, new Point(barTextX, barTextY));
            }

            // This step uses the drawn width, not the raw share, so rounding and the minimum width
            // carry over into where the next segment starts.
            var itemAdvance = GetAdvance(width);

            // 更新下一个条形图的起始位置（左对齐递增，右对齐递减）
            if (Direction == BarDirection.LeftToRight)
            {
                x += itemAdvance;
            }
            else
            {
                x -= itemAdvance;
            }
        }

        // 如果需要显示总和值，则绘制总和文字
        if (IsShowTotalValue)
        {
            // After the loop, x sits one ChildPadding past the last segment's drawn edge, and the
            // total text goes a further TextPadding beyond that.
            var totalTextX = 0d;
            if (Direction == BarDirection.LeftToRight)
            {
                totalTextX = x + TextPadding;
            }
            else
            {
                totalTextX = x - formattedText.Width - TextPadding;
                // In the reverse direction, the total text is kept from starting left of the
                // control's edge.
                totalTextX = Math.Max(totalTextX, 0);
            }

            // Rounded vertical centring, the same as for the segment text.
            var totalTextY = Math.Round((ActualHeight - formattedText.Height) / 2);
            drawingContext.DrawText(formattedText, new Point(totalTextX, totalTextY));
        }
    }

    private void BarChartControl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
    {
        if (!IsShowTips)
        {
            return;
        }

        // Closing first makes the reopen take the new placement target and content.
        _sharedToolTip.IsOpen = false;
        _sharedToolTip.PlacementTarget = this;
        // A null callback or a null result falls back to the built-in list.
        _sharedToolTip.Content = GetHoverTips?.Invoke(this) ?? CreateTipContent();
        _sharedToolTip.IsOpen = true;
    }

    /// <summary>
    /// Builds one line of "name: value" for every entry of BarDataList, including the zero entries
    /// that are not drawn. FormatDisplayValue is applied when it gives text, but ValueFormatter is
    /// not, and the text uses the C2 brush.
    /// </summary>
    private StackPanel CreateTipContent()
    {
        StackPanel root = new StackPanel();

        if (BarDataList == null)
        {
            return root;
        }

        foreach (HorizontalBarItemModel item in BarDataList)
        {
            string? formattedBarText = FormatDisplayValue?.Invoke(item.BarData);

            // Without a callback, or with a null result, the plain ToString of the value is used.
            formattedBarText ??= item.BarData.ToString();

            TextBlock textBlock = new TextBlock()
            {
                Text = $"{item.BarName}: {formattedBarText}",
                Foreground = Theme.Brushes[BrushKeys.C2]
            };

            root.Children.Add(textBlock);
        }

        return root;
    }

    private void BarChartControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
    {
        // Closes the tooltip whatever IsShowTips is, so turning tips off while one is open still
        // lets it close.
        _sharedToolTip.IsOpen = false;
    }

    /// <summary>
    /// This override does nothing; value and segment brushes are looked up by key in Theme.Brushes
    /// each time OnRender or the tooltip builder runs.
    /// </summary>
    public override void HandleThemeColorChanged()
    {
    }
}
