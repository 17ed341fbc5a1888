/*
 * Draws a pie or donut whose slices are polygons stepped along each arc, with outside labels on
 * leader lines and optional inside labels. Render first measures every shown outside label to find
 * a shrink factor, cosine, that scales all radii and tick lengths so the labels stay within the
 * plot area. It then builds and draws each slice and stores its polygon in slicePoints.
 * GetNearestPoint hit-tests the cursor against those polygons by index, using the total from the
 * same render. The segment and rectangle intersection helpers work on screen points alone.
 */
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using PrefabComponent.Interface;
using PrefabComponent.Util.Style;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace PrefabComponent.Prefab.Component
{
    /// <summary>
    /// Represents a pie/donut slice series.
    /// </summary>
    public class PrivotecPieSeries : PieSeries
    {
        /// <summary>
        /// Sum of slice values from the last render; GetNearestPoint divides by it for the fraction
        /// shown in the tracker.
        /// </summary>
        private double total;

        /// <summary>
        /// One polygon per drawn slice, in Slices order; cleared at the start of each render.
        /// </summary>
        private List<IList<ScreenPoint>> slicePoints = new List<IList<ScreenPoint>>();

        /// <summary>
        /// 饼状图隐藏指标百分比标签阈值（绝对百分比的计算值，有效区间是[0,1]）
        /// </summary>
        public double HideLabelThreshold { get; set; } = -1;
        /// <summary>
        /// Returns the area the measured text covers when its top-left corner sits at point.
        /// </summary>
        private OxyRect MeasureTextArea(IRenderContext rc, string text, ScreenPoint point)
        {
            var size = rc.MeasureText(text, this.ActualFont, this.ActualFontSize, this.ActualFontWeight);
            double left = point.X, top = point.Y;
            
            double right = left + size.Width, bottom = top + size.Height;
            return new OxyRect(left, top, right-left, bottom-top);
        }
        

        private bool IsLineIntersect(ScreenPoint p1, ScreenPoint p2, ScreenPoint p3, ScreenPoint p4)
        {
            // Cross product of the two segment directions.
            double d = (p2.X - p1.X) * (p4.Y - p3.Y) - (p2.Y - p1.Y) * (p4.X - p3.X);
            if (d == 0)
            {
                return false; // 两直线平行或共线，不相交
            }
            // ua and ub give where the lines cross along each segment, 0 at its start and 1 at its
            // end, so both in [0,1] means the segments touch, endpoints included.
            double ua = ((p3.X - p1.X) * (p4.Y - p3.Y) - (p3.Y - p1.Y) * (p4.X - p3.X)) / d;
            double ub = ((p3.X - p1.X) * (p2.Y - p1.Y) - (p3.Y - p1.Y) * (p2.X - p1.X)) / d;

            // 判断线段是否相交
            return ua >= 0 && ua <= 1 && ub >= 0 && ub <= 1;
        }

        private bool IsLineIntersectWithRect(ScreenPoint p1, ScreenPoint p2, OxyRect rect)
        {

            // A segment with both ends inside crosses no edge, so it is caught here; with one end
            // inside it must cross an edge, which the loop finds.
            if (rect.Contains(p1) && rect.Contains(p2)) return true;
            var tl = new ScreenPoint(rect.Left, rect.Top);
            var tr = new ScreenPoint(rect.Right, rect.Top);
            var br = new ScreenPoint(rect.Right, rect.Bottom);
            var bl = new ScreenPoint(rect.Left, rect.Bottom);
            var points = new ScreenPoint[] { tl, tr, br, bl };

            for (int i = 0; i < 4; i++)
            {
                ScreenPoint p3 = points[i];
                ScreenPoint p4 = points[(i + 1) % 4];
                if (IsLineIntersect(p1, p2, p3, p4))
                {
                    return true; // 至少有一条边相交 
                }
            }
            return false; // 没有边相交，矩形和点完全分离
        }

        public override TrackerHitResult GetNearestPoint(ScreenPoint point, bool interpolate)
        {

            // The first polygon that contains the cursor wins; its index also indexes Slices and
            // GetItem, because Render adds one polygon per slice in order.
            for (int i = 0; i < this.slicePoints.Count; i++)
            {
                if (ScreenPointHelper.IsPointInPolygon(point, this.slicePoints[i]))
                {
                    var slice = this.Slices[i];
                    object item = this.GetItem(i);
                    // Tracker placeholders get {0} the title, {1} the label, {2} the value and {3}
                    // the fraction of the total, e.g. 0.25 for a quarter, not 25.
                    var trackerHitResult = new TrackerHitResult
                    {
                        Series = this,
                        Position = point,
                        Item = item,
                        Index = i,
                        Text = StringHelper.Format(
                            this.ActualCulture,
                            this.TrackerFormatString,
                            slice,
                            this.Title,
                            slice.Label,
                            slice.Value,
                            slice.Value / this.total)
                    };
                    return trackerHitResult;
                }
            }

            return null;
        }

        public override void Render(IRenderContext rc)
        {
            this.slicePoints.Clear();
            if (this.Slices.Count == 0)
            {
                return;
            }

            // A zero total draws nothing and leaves slicePoints empty, so the tracker finds no
            // hit.
            this.total = this.Slices.Sum(slice => slice.Value);
            if (Math.Abs(this.total) <= 0)
            {
                return;
            }

            // Example: a 400 by 300 plot area gives an outer radius of 150.
            double outerRadius = Math.Min(this.PlotModel.PlotArea.Width, this.PlotModel.PlotArea.Height) / 2;
            // Radius of each slice's outer arc, e.g. 150 × (1 − 0.1) = 135 for Diameter 1 and
            // ExplodedDistance 0.1, leaving room for exploded slices.
            double innerRadius = outerRadius * (this.Diameter - this.ExplodedDistance);
            // Radius of the donut hole, e.g. InnerDiameter 0.5 gives 75; 0 gives a full pie.
            double exInnerRadius = outerRadius * this.InnerDiameter;
            double currentAngle = this.StartAngle;

            var center = new ScreenPoint(
                (this.PlotModel.PlotArea.Left + this.PlotModel.PlotArea.Right) * 0.5,
                (this.PlotModel.PlotArea.Top + this.PlotModel.PlotArea.Bottom) * 0.5);

            var width = this.PlotModel.PlotArea.Width / 2;
            var height = this.PlotModel.PlotArea.Height / 2;
            var startAngle = this.StartAngle;

            //margin调整位置问题
            double cosine = 1.0;
            // For each labelled slice, the label is placed at full scale and cosine, starting at
            // 1, shrinks until the label fits in half the plot width and height. For example, 200
            // pixels of half-width minus a 60-pixel label leaves 140; for an anchor 175 pixels
            // from the centre, that gives 0.8. The factor never rises above 1.
            foreach (var slice in Slices)
            {
                double valueSlice = slice.Value / total;
                // Middle of the slice in radians, measured from the running start angle.
                double midAngle = (startAngle + (slice.Value / total) * AngleSpan / 2.0) * Math.PI / 180;
                startAngle += (slice.Value / total) * AngleSpan;
                // The start angle advances before this check, so unlabelled slices still take
                // their share of the circle. Slices at or below HideLabelThreshold do not
                // constrain the scale, and with a null OutsideLabelFormat no slice does.
                if (HideLabelThreshold >= valueSlice || this.OutsideLabelFormat == null) continue;
                int side = Math.Sign(Math.Cos(midAngle));

                var sizeLabel = rc.MeasureText(
                            string.Format(this.OutsideLabelFormat, slice.Value, slice.Label, valueSlice * 100),
                            this.ActualFont,
                            this.ActualFontSize,
                            this.ActualFontWeight);

                // Full-scale label anchor: out along the mid-angle past the ticks, then sideways
                // by the horizontal tick and label gap on the slice's side.
                double textX = center.X + ((innerRadius + TickDistance + TickRadialLength) * Math.Cos(midAngle)) + ((this.TickLabelDistance + this.TickHorizontalLength) * side);
                double textY = center.Y + ((innerRadius + TickDistance + TickRadialLength) * Math.Sin(midAngle));
                cosine = Math.Min(cosine, (width - sizeLabel.Width) / Math.Abs(textX - center.X));
                cosine = Math.Min(cosine, (height - sizeLabel.Height / 2) / Math.Abs(textY - center.Y));
            }

            // currentAngle is not reset between slices: after each slice it equals that slice's
            // end angle, which is where the next slice begins.
            foreach (var slice in Slices)
            {
                List<ScreenPoint> points;
                List<ScreenPoint> list2 = new List<ScreenPoint>();
                List<ScreenPoint> list = new List<ScreenPoint>();
                // Slices share AngleSpan in proportion to value, e.g. 25 out of 100 with AngleSpan
                // 360 covers 90 degrees.
                double angle = slice.Value / total * AngleSpan;
                double endAngle = currentAngle + angle;
                // An exploded slice is drawn around a centre moved outward along its mid-angle by
                // ExplodedDistance times the outer radius, scaled by cosine.
                double explodedRadius = slice.IsExploded ? (ExplodedDistance * outerRadius) : 0;
                double alpha = currentAngle + angle * 0.5;
                double sliceCenterAngle = alpha * Math.PI / 180.0;
                //扇区可能不是常规的扇形很有可能很贴近图形中心，所以需要额外的centerPoint作为中心点
                var centerPoint = new ScreenPoint(center.X + explodedRadius * Math.Cos(sliceCenterAngle) * cosine,
                                                  center.Y + explodedRadius * Math.Sin(sliceCenterAngle) * cosine);

                // Steps from the slice start to its end by AngleIncrement and always finishes
                // exactly on endAngle; a zero-width slice yields one point per arc. Reaching
                // endAngle depends on AngleIncrement being positive.
                while (true)
                {
                    bool isLastStep = false;
                    if (currentAngle >= endAngle)
                    {
                        currentAngle = endAngle;
                        isLastStep = true;
                    }
                    double d = currentAngle * Math.PI / 180.0;
                    ScreenPoint item = new ScreenPoint(centerPoint.X + innerRadius * Math.Cos(d) * cosine,
                                                       centerPoint.Y + innerRadius * Math.Sin(d) * cosine);

                    list2.Add(item);
                    ScreenPoint item2 = new ScreenPoint(centerPoint.X + exInnerRadius * Math.Cos(d) * cosine,
                                                        centerPoint.Y + exInnerRadius * Math.Sin(d) * cosine);

                    // Inner-arc points are collected only for a donut or an exploded slice.
                    if (exInnerRadius + explodedRadius > 0)
                    {
                        list.Add(item2);
                    }
                    if (isLastStep)
                    {
                        break;
                    }
                    currentAngle += AngleIncrement;
                }
                // Reversing the inner arc lets the outline run forward along the outer arc and
                // back along the inner arc without crossing itself.
                list.Reverse();
                // Without an inner arc the outline closes through the slice centre, forming a
                // wedge.
                if (list.Count == 0)
                {
                    list.Add(centerPoint);
                }
                // Repeats the first outer-arc point so the outline is explicitly closed.
                list.Add(list2[0]);
                points = list2;
                points.AddRange(list);
                rc.DrawPolygon(points, slice.ActualFillColor, this.Stroke, this.StrokeThickness, this.EdgeRenderingMode, null, LineJoin.Bevel);

                // Kept for hit testing in GetNearestPoint, in Slices order.
                this.slicePoints.Add(points);
                double value = slice.Value / total;
                // Labels get {0} the value, {1} the label and {2} the percentage, e.g. 25 out of
                // 100 gives 25.
                if (this.OutsideLabelFormat != null && HideLabelThreshold < value)
                {
                    string txt = string.Format(this.OutsideLabelFormat, slice.Value, slice.Label, slice.Value / total * 100);
                    int xSign = Math.Sign(Math.Cos(sliceCenterAngle));

                    // The leader line starts TickDistance past the slice's outer arc, runs
                    // TickRadialLength further along the mid-angle, then runs TickHorizontalLength
                    // sideways toward the label's side; each length is scaled by cosine.
                    ScreenPoint p2_in = new ScreenPoint(centerPoint.X + (innerRadius + TickDistance) * Math.Cos(sliceCenterAngle) * cosine,
                            centerPoint.Y + (innerRadius + TickDistance) * Math.Sin(sliceCenterAngle) * cosine);

                    ScreenPoint p2_start = new ScreenPoint(p2_in.X + TickRadialLength * Math.Cos(sliceCenterAngle) * cosine, 
                        p2_in.Y + TickRadialLength * Math.Sin(sliceCenterAngle) * cosine);

                    ScreenPoint p2_out = new ScreenPoint(p2_start.X + this.TickHorizontalLength * xSign * cosine, p2_start.Y);

                    rc.DrawLine(
                        new[] { p2_in, p2_start, p2_out },
                        this.ActualTextColor,
                        1,
                        this.EdgeRenderingMode,
                        null,
                        LineJoin.Bevel);

                    var p3 = new ScreenPoint(p2_out.X + (this.TickLabelDistance) * xSign * cosine, p2_out.Y);

                    // Labels left of centre are right-aligned so they extend away from the pie; an
                    // xSign of 0 also right-aligns.
                    rc.DrawText(
                        p3,
                        txt,
                        this.ActualTextColor,
                        this.ActualFont,
                        this.ActualFontSize,
                        this.ActualFontWeight,
                        0,
                        xSign <= 0 ? OxyPlot.HorizontalAlignment.Right : OxyPlot.HorizontalAlignment.Left,
                        OxyPlot.VerticalAlignment.Middle);
                }

                // Inside labels are drawn only when InsideLabelColor is defined; an automatic
                // colour falls back to the series text colour.
                if (this.InsideLabelFormat != null)
                {
                    if (!this.InsideLabelColor.IsUndefined())
                    {
                        var txt = string.Format(this.InsideLabelFormat, slice.Value, slice.Label, slice.Value / total * 100);
                        // InsideLabelPosition moves the label from the hole edge (0) to the outer
                        // arc (1), e.g. radii 75 and 135 at 0.5 give 105 before scaling by cosine.
                        var distance = (exInnerRadius * (1 - this.InsideLabelPosition) + innerRadius * this.InsideLabelPosition) * cosine;
                        var p = new ScreenPoint(
                            centerPoint.X + (distance * Math.Cos(sliceCenterAngle)),
                            centerPoint.Y + (distance * Math.Sin(sliceCenterAngle)));

                        double rotate = 0;
                        // Angled labels follow the slice mid-angle in degrees, turned a further
                        // 180 on the left half so the text is not upside down.
                        if (this.AreInsideLabelsAngled)
                        {
                            rotate = alpha;

                            // For labels on left hand side, rotate the other way
                            if (Math.Cos(sliceCenterAngle) < 0)
                            {
                                rotate += 180;
                            }
                        }
                        var actualTextColor = this.InsideLabelColor.IsAutomatic()
                                     ? this.ActualTextColor
                                     : this.InsideLabelColor;
                        rc.DrawText(p, txt, actualTextColor, this.ActualFont, this.ActualFontSize, this.ActualFontWeight, rotate, OxyPlot.HorizontalAlignment.Center, OxyPlot.VerticalAlignment.Middle);
                    }

                }

            }
        }
    }
}
