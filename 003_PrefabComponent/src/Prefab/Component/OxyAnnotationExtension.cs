/*
 * Extension methods on PlotModel, each creating one annotation with preset styling, bound to axes
 * keyed "x" and "y". Each adds the annotation to the model's Annotations and returns it so callers
 * can keep adjusting it. Theme colours come from Theme.Brushes through ToOxyColor. Where a brush
 * key is passed along, the resulting colour is recorded against that key for later reverse lookup.
 * The annotations are placed against whichever axes carry the "x" and "y" keys.
 */
using Privotec.UI;
using OxyPlot;
using OxyPlot.Annotations;
using System.Windows.Media;

namespace PrefabComponent.Prefab.Component
{
    public static class OxyAnnotationExtension
    {
        /// <summary>
        /// Start, end and head sizes are fixed here; the arrow points use data units of the "x"/"y"
        /// axes.
        /// </summary>
        public static ArrowAnnotation AddArrow(this PlotModel plotModel, DataPoint start, DataPoint end, string text)
        {

            // The arrow runs from the start argument to the end argument.
            ArrowAnnotation arrowAnnotation = new ArrowAnnotation
            {
                Color = OxyColors.Red,
                StartPoint = start,
                EndPoint = end,
                HeadLength = 14,
                HeadWidth = 6,
                Veeness = 4,
                Text = text,
                XAxisKey = "x",
                YAxisKey = "y"
            };
            plotModel.Annotations.Add(arrowAnnotation);
            return arrowAnnotation;
        }
        /// <summary>
        /// The ellipse is centred at pos, and its 20 by 15 size is in data units of the bound axes,
        /// so it scales with zoom.
        /// </summary>
        public static EllipseAnnotation AddEllipse(this PlotModel plotModel, string text, DataPoint pos)
        {

            EllipseAnnotation ellipseAnnotation = new EllipseAnnotation()
            {
                X = pos.X,
                Y = pos.Y,
                Width = 20,
                Height = 15,
                Fill = OxyColor.FromArgb(99, 0, 128, 0),
                StrokeThickness = 2,//椭圆的边框线粗
                Text = text,
                TextRotation = 0,//旋转角度
                XAxisKey = "x",
                YAxisKey = "y"

            };
            // Added last, so it draws above annotations added earlier in the same layer.
            plotModel.Annotations.Add(ellipseAnnotation);
            return ellipseAnnotation;
        }
        /// <summary>
        /// Draws y = k*x + b across the plot; for k = 2, b = 1 the line passes through (0, 1) and
        /// (1, 3).
        /// </summary>
        public static LineAnnotation AddLine(this PlotModel plotModel, double k, double b, string text)
        {

            LineAnnotation lineTrend = new LineAnnotation()
            {
                Intercept = b,
                Slope = k,
                Text = text,
                XAxisKey = "x",
                YAxisKey = "y"
            };
            plotModel.Annotations.Add(lineTrend);
            return lineTrend;
        }
        /// <summary>
        /// A marker at a single data point; text defaults to empty, so nothing is labelled unless
        /// given.
        /// </summary>
        public static PointAnnotation AddPoint(this PlotModel plotModel, DataPoint pos, string text = "")
        {

            PointAnnotation pointA = new PointAnnotation()
            {
                X = pos.X,
                Y = pos.Y,
                Fill = OxyColors.LightGray,//点的填充色
                Stroke = OxyColors.DarkGray,//点的描边色
                StrokeThickness = 1,//描边线粗
                Text = text,
                XAxisKey = "x",
                YAxisKey = "y"
            };
            plotModel.Annotations.Add(pointA);
            return pointA;
        }
        /// <summary>
        /// MakeOpacityBrushKey yields a separate brush key for the given opacity. That derived key
        /// is looked up in Theme.Brushes and recorded, not fillKey itself. Rectangle bounds stay at
        /// library defaults for the caller to set.
        /// </summary>
        public static RectangleAnnotation AddRectangle(this PlotModel plotModel, string fillKey, double opacity = 1, string text = "")
        {

            var color = Theme.SolidColorBrushes.MakeOpacityBrushKey(fillKey, opacity);
            RectangleAnnotation rectangleA = new RectangleAnnotation
            {
                Fill = Theme.Brushes[color].ToOxyColor(color),
                StrokeThickness = 0,//描边粗细
                Text = text,
                XAxisKey = "x",
                YAxisKey = "y"
            };
            plotModel.Annotations.Add(rectangleA);
            return rectangleA;
        }
        /// <summary>
        /// Same as the opacity overload but uses fillKey directly, so the recorded key is the one
        /// the caller passed.
        /// </summary>
        public static RectangleAnnotation AddRectangle(this PlotModel plotModel, string fillKey, string text = "")
        {

            RectangleAnnotation rectangleA = new RectangleAnnotation
            {
                Fill = Theme.Brushes[fillKey].ToOxyColor(fillKey),
                StrokeThickness = 0,//描边粗细
                Text = text,
                XAxisKey = "x",
                YAxisKey = "y"
            };
            plotModel.Annotations.Add(rectangleA);
            return rectangleA;
        }
        /// <summary>
        /// pos defaults to the data point (0, 0). Offset shifts the text in screen pixels from that
        /// point. Right alignment places the text to the left of its anchor.
        /// </summary>
        public static TextAnnotation AddText(this PlotModel plotModel, string text = "", DataPoint pos = default, ScreenVector Offset = default)
        {

            TextAnnotation textAnnotation = new TextAnnotation()
            {
                Text = text,
                TextPosition = pos,//可位置；相对于坐标轴哪个方向（依据所选对齐方式）偏移多少个像素
                Offset = Offset,//对文本的偏移如设置TextPosition中Y为123专用轴，在位置画一个 点，可以设置其X,Y专用偏移像素
                TextHorizontalAlignment = HorizontalAlignment.Right,
                TextVerticalAlignment = VerticalAlignment.Middle,
                TextColor = Theme.Brushes[BrushKeys.C2].ToOxyColor(BrushKeys.C2),
                XAxisKey = "x",
                YAxisKey = "y",
                Stroke = Theme.Brushes[BrushKeys.C2].ToOxyColor(BrushKeys.C2),//文本描边
                Background = OxyColors.Undefined,//文本背景
                StrokeThickness = 0,
                Padding = new OxyThickness(4),//文字在图表中的内间距
            };

            plotModel.Annotations.Add(textAnnotation);
            return textAnnotation;
        }
        /// <summary>
        /// Draws fixed sample text and a bar at screen pixel positions, ignoring the axes and the
        /// data.
        /// </summary>
        public static Annotation AddDelegateAnnotation(this PlotModel plotModel)
        {
            DelegateAnnotation delegateAnnotation = new DelegateAnnotation(rc =>
            {
                // Each y += moves the next item down 17.6 pixels before it is drawn.
                double y = 2.3999999999999986;
                rc.DrawText(new ScreenPoint(20, y += 17.6),
                    "Black",
                    OxyColors.Black,
                    "Microsoft Yahei",
                    11,
                    FontWeights.Bold);

                // Computed from y after the first increment, so the bar's top sits 15 pixels below
                // where the second label is drawn next.
                rc.FillRectangle(new OxyRect(20, y + 17.6+15, 200, 10), OxyColors.Black, EdgeRenderingMode.Adaptive);
                rc.DrawText(new ScreenPoint(20, y += 17.6),
                    "Yellow 50%",
                    OxyColor.FromAColor(128, OxyColors.Yellow),
                    "Microsoft Yahei",
                    11,
                    FontWeights.Bold);
            });
            // The delegate runs on every render of the model.
            plotModel.Annotations.Add(delegateAnnotation);
            return delegateAnnotation;
        }
    }

}
