/*
 * Draws a scatter series in place of the base ScatterSeries renderer. Each valid point is
 * transformed to screen space and placed in one of four groups: selected points, colour-axis
 * palette buckets, points of type PrivotecScatterPoint that carry their own colours, and points
 * that use the series colours. Each group then gets its own drawing calls, and point labels are
 * drawn last. MarkerPointData carries the screen position, size and colours of one marker between
 * the sorting step and drawing.
 */
using OxyPlot;
using OxyPlot.Series;
using Privotec.UI;
using PrefabComponent.Util.Style;
using System.Linq;
using PrefabComponent.Util;
using PrefabComponent.Interface;
using System.Collections.Generic;

namespace PrefabComponent.Prefab.Component
{
    /// <summary>
    /// Screen position, size and colours of one marker, gathered while sorting points and read back
    /// while drawing.
    /// </summary>
    public class MarkerPointData
    {
        public ScreenPoint ScreenPoint { get; set; }
        public double Size { get; set; }
        public OxyColor MarkerStroke { get; set; }
        public OxyColor MarkerFillColor { get; set; }
    }

    public class PrivotecScatterSeries : ScatterSeries, IThemeColorChanged
    {
        public bool IsColorSupported { get; set; }

        /// <summary>
        /// Each valid point goes to exactly one group: selected, a colour-axis palette bucket, the
        /// per-point-colour list (PrivotecScatterPoint) or the shared-colour list. Groups are drawn in
        /// that order except that selected comes last, so selected markers sit on top.
        /// </summary>
        public override void Render(IRenderContext rc)
        {
            var actualPoints = this.ActualPointsList;
            // Without points there is nothing to draw, and labels are skipped as well.
            if (actualPoints == null || actualPoints.Count == 0)
            {
                return;
            }

            var clippingRect = GetClippingRect();
            var count = actualPoints.Count;
            var screenPointsWithValue = new List<MarkerPointData>();
            var screenPointsOnlySize = new List<MarkerPointData>();
            var selectedScreenPoints = new List<ScreenPoint>();
            var pointSizes = new List<double>(count);

            // Keyed by palette index; each screen-point list lines up one for one with the size
            // list under the same key.
            var fillColors = new Dictionary<int, IList<ScreenPoint>>();
            var sizeColors = new Dictionary<int, IList<double>>();

            // Selected points are picked out only while the series itself is in a selected state.
            var selected = this.IsSelected();

            for (int i = 0; i < count; i++)
            {
                var dataPoint = new DataPoint(actualPoints[i].X, actualPoints[i].Y);

                // Points the series rejects are left out of every group.
                if (!this.IsValidPoint(dataPoint))
                {
                    continue;
                }

                // NaN marks a value the point does not provide.
                double size = double.NaN;
                double value = double.NaN;
               
                // Starts with the series colours; only PrivotecScatterPoint items override them.
                var markDataP = new MarkerPointData() { MarkerFillColor = this.ActualMarkerFillColor, MarkerStroke = this.MarkerStroke};
                
                {
                    var p = actualPoints[i];
                    if (p is not null)
                    {
                        size = p.Size;
                        value = p.Value;
                    }
                }

                // A point without its own size takes the series MarkerSize.
                if (double.IsNaN(size))
                {
                    size = this.MarkerSize;
                }

                var pt = this.Transform(dataPoint.X, dataPoint.Y);
                // Selected points take precedence over the colour axis and per-point colours.
                if (selected && this.IsItemSelected(i))
                {
                    selectedScreenPoints.Add(pt);
                    pointSizes.Add(size);
                }
                else if (this.ColorAxis != null)
                {
                    // With a colour axis, a point without a value is drawn in no group at all.
                    if (!double.IsNaN(value))
                    {
                        // get color index from value
                        var index = this.ColorAxis.GetPaletteIndex(value);

                        // try to get entry in fill color dictionary
                        if (!fillColors.ContainsKey(index))
                        {
                            // the fill color does not exist => add new lists
                            fillColors.Add(index, new List<ScreenPoint>());
                            sizeColors.Add(index, new List<double>());
                        }

                        fillColors[index].Add(pt);
                        sizeColors[index].Add(size);
                    }
                }
                else
                {
                    // Only reached without a colour axis; markDataP already holds the series
                    // colours, and only PrivotecScatterPoint items replace them.
                    markDataP.ScreenPoint = pt;
                    markDataP.Size = size;
                    if(actualPoints[i] is PrivotecScatterPoint hpt)
                    {
                        markDataP.MarkerFillColor = hpt.FillColor;
                        markDataP.MarkerStroke = hpt.StrokeColor;
                        screenPointsWithValue.Add(markDataP);
                    }
                    else
                    {
                        screenPointsOnlySize.Add(markDataP);
                    }
                    
                }
            }

            // Screen position of the data's top-left corner, passed to DrawMarkers as the origin
            // for binning markers by BinSize.
            var screenOrigin = this.Transform(this.MinX, this.MaxY);

            if (this.ColorAxis != null)
            {
                // Plus, star and cross markers are made of strokes only, so they take the palette
                // colour as stroke; other markers use MarkerStroke.
                bool drawMarkerOutLine = this.MarkerType == MarkerType.Plus|| this.MarkerType == MarkerType.Star|| this.MarkerType == MarkerType.Cross;
                // One DrawMarkers call per palette bucket; for example, two points whose values
                // map to the same index are drawn together in one colour, each at its own size.
                foreach (var tuple in fillColors)
                {
                    var id = tuple.Key;
                    var color = this.ColorAxis.GetColor(id);
                    rc.DrawMarkers(
                        tuple.Value,
                        this.MarkerType,
                        this.MarkerOutline,
                        sizeColors[id],
                        this.MarkerFill.GetActualColor(color),
                        drawMarkerOutLine ? color : this.MarkerStroke,
                        this.MarkerStrokeThickness,
                        this.EdgeRenderingMode,
                        this.BinSize,
                        screenOrigin);
                }
            }
            // Drawn one at a time, because each marker carries its own fill and stroke.
            foreach (var markerPointData in screenPointsWithValue)
            {
                rc.DrawMarker(
                    markerPointData.ScreenPoint,
                    this.MarkerType,
                    this.MarkerOutline,
                    markerPointData.Size,
                    markerPointData.MarkerFillColor,
                    markerPointData.MarkerStroke,
                    this.MarkerStrokeThickness,
                    this.EdgeRenderingMode);
            }

            // Points that share the series colours are drawn in one call.
            rc.DrawMarkers(
                screenPointsOnlySize.Select(it => it.ScreenPoint).ToList(),
                this.MarkerType,
                this.MarkerOutline,
                screenPointsOnlySize.Select(it => it.Size).ToList(),
                this.ActualMarkerFillColor,
                this.MarkerStroke,
                this.MarkerStrokeThickness,
                this.EdgeRenderingMode,
                this.BinSize,
                screenOrigin);

            // Selected markers use the plot's selection colour for both fill and stroke.
            rc.DrawMarkers(
                selectedScreenPoints,
                this.MarkerType,
                this.MarkerOutline,
                pointSizes,
                this.PlotModel.SelectionColor,
                this.PlotModel.SelectionColor,
                this.MarkerStrokeThickness,
                this.EdgeRenderingMode,
                this.BinSize,
                screenOrigin);

            // Labels are drawn only when a label format string is set.
            if (this.LabelFormatString != null)
            {
                RenderPointLabels(rc, clippingRect);
            }
        }

        public void Replot()
        {
        }
    }
}
