/*
 * Draws a bar series that takes its fill from a theme brush key, narrows each bar by a width
 * factor and lifts very thin bars to a minimum screen height. Render lays out each valid item and
 * draws it, with an optional label. It coordinates stacking and side-by-side offsets through the
 * shared Manager and records each bar's rectangle in ActualBarRectangles. GetNearestPoint later
 * reads those rectangles in ValidItems order, so the tracker reflects the most recent render.
 * Which items count as valid is decided by IsValid, which defers to SeriesFilterFunction whenever
 * one is set.
 */
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Privotec.UI;
using PrefabComponent.Interface;
using PrefabComponent.Util.Style;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;

namespace PrefabComponent.Prefab.Component
{
    public class PrivotecBarSeries : BarSeries, INotifyPropertyChanged,IThemeColorChanged
    {
        private string _fillColorKey;

        public string SeriesKey { get; set; }

        public string SeriesTrackerTitle { get; set; }

        /// <summary>
        /// Returns an empty string for NaN and otherwise two fixed decimals in the current culture,
        /// so 3.14159 becomes "3.14".
        /// </summary>
        public System.Func<double, string> SeriesTrackerLabelFormatter { get; set; } = (double args) => { return double.IsNaN(args) ? string.Empty : args.ToString("F2"); };

        public double SeriesTrackerFontSize { get; set; } = 11; 

        public string SeriesTrackerFontFamily { get; set; } = UIStyleHelper.TitleBarFontName; 

        public string FillColorKey
        {
            get { return _fillColorKey; }
            set
            {
                _fillColorKey = value;
               // Looks up the brush stored under the key in the theme and converts it, so setting
               // the key immediately replaces the inherited FillColor; the key has to exist in
               // Theme.Brushes.
               base.FillColor = Privotec.UI.Theme.Brushes[_fillColorKey].ToOxyColor(_fillColorKey);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Replot()
        {
            // Assigning the key to itself runs the setter again, which re-reads the theme brush,
            // so the fill picks up the brush currently stored under that key.
            FillColorKey = FillColorKey;
        }
        public PrivotecColorProvider EllipseProvider { get; set; } = new PrivotecColorProvider();
        public double MinBarHeight { get; set; } = 2;

        /// <summary>
        /// Fraction of the computed bar width that is actually drawn, centred in its slot; 1 draws
        /// the full width.
        /// </summary>
        public double BarIntervalK { get; set; } = 1;
        public PrivotecColorProvider TextProvider { get; set; } = new PrivotecColorProvider()
        {
            ColorDataRise = Privotec.UI.BrushKeys.Red6,
            ColorDataFall = Privotec.UI.BrushKeys.Green6,
        };

        /// <summary>
        /// The default accepts every value, NaN included.
        /// </summary>
        public Func<double,bool> SeriesFilterFunction { get; set; } = (args) => { return true; };
        /// <summary>
        /// Indicates whether the <see cref="BarItem" /> is valid to include in the plot or not.
        /// Override for more complicated logic when choosing whether or not to include <see cref="BarItem" /> as a valid data point,
        /// the default action is to use .IsValid() so any Null value (double.NaN) will not be displayed;
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>True if the <see cref="BarItem" /> is valid.</returns>
        protected override bool IsValid(BarItem item)
        {
            // While a filter is set, the base check is bypassed, so with the default filter NaN
            // values count as valid; setting the filter to null falls back to the base rule.
            if (SeriesFilterFunction != null)
            {
                return SeriesFilterFunction.Invoke(item.Value);
            }
            return base.IsValid(item);
        }

        /// <summary>
        /// Draws the text label for one bar; Render passes the bar's category start and end
        /// positions as categoryValue and categoryEndValue.
        /// </summary>
        protected void RenderLabel(
           IRenderContext rc,
           BarItem item,
           double baseValue,
           double topValue,
           double categoryValue,
           double categoryEndValue)
        {
            if (double.IsNaN(item.Value) || double.IsInfinity(item.Value))
            {
                return;
            }

            string txt = StringHelper.Format(
                    this.ActualCulture,
                    this.LabelFormatString,
                    item,
                    item.Value);

            // The label is centred across the category span, e.g. a bar from 2.0 to 2.8 gives 2.4.
            double yValue = ((categoryEndValue) + (categoryValue)) / 2;

            // +1 when the bar grows above its base, -1 when it grows below, and 0 for a
            // zero-length bar.
            int labelSign = Math.Sign(topValue - baseValue);

            // The margin points in the direction the bar grows; a zero sign leaves no offset.
            var offset = new OxyPlot.ScreenVector(this.LabelMargin, 0) * labelSign;

            ScreenPoint pt;
            OxyPlot.HorizontalAlignment halign;
            switch (this.LabelPlacement)
            {
                case LabelPlacement.Inside:
                    // label inside
                    pt = this.Transform(topValue, yValue);
                    // Reversing the offset pulls the label back from the bar end toward the base.
                    offset = -offset;
                    // OxyPlot's alignment values are Left = -1 and Right = 1, so a positive bar
                    // right-aligns its text against the top and the text sits inside the bar.
                    halign = (OxyPlot.HorizontalAlignment)labelSign;
                    break;
                case LabelPlacement.Outside:

                    // label outside
                    pt = this.Transform(topValue, yValue);
                    // The opposite alignment puts the text beyond the bar end, e.g. left-aligned
                    // past the top of a positive bar.
                    halign = (OxyPlot.HorizontalAlignment)(-labelSign);
                    break;
                case LabelPlacement.Middle:

                    // label in middle
                    pt = this.Transform((topValue + baseValue) / 2, yValue);
                    // Middle labels are centred on the bar's midpoint with no margin.
                    offset = new ScreenVector(0, 0);
                    halign = OxyPlot.HorizontalAlignment.Center;
                    break;
                case LabelPlacement.Base:

                    // label at base
                    pt = this.Transform(baseValue, yValue);
                    halign = (OxyPlot.HorizontalAlignment)(-labelSign);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            OxyPlot.VerticalAlignment valign = OxyPlot.VerticalAlignment.Middle;
            // Orientate maps the alignments here, and the offset below, to the series' actual
            // orientation before drawing.
            this.Orientate(ref halign, ref valign);

            pt += this.Orientate(offset);

            rc.DrawText(
                pt,
                txt,
                item.Color.GetActualColor(this.ActualTextColor),
                this.ActualFont,
                this.ActualFontSize,
                this.ActualFontWeight,
                0,
                halign,
                valign);
        }

        public override void Render(IRenderContext rc)
        {
            // Rebuilt on every render, so GetNearestPoint only matches rectangles from the current
            // layout.
            this.ActualBarRectangles = new List<OxyRect>();

            if (this.ValidItems.Count == 0)
            {
                return;
            }

            double barWidth = this.GetActualBarWidth();
            // All bars of this series share one stack index; unstacked series use 0.
            int stackIndex = this.IsStacked ? this.Manager.GetStackIndex(this.StackGroup) : 0;
            for (int i = 0; i < this.ValidItems.Count; i++)
            {
                var item = this.ValidItems[i];
                
                // Items without a category index fall back to their position among the valid
                // items.
                int categoryIndex = this.ValidItems[i].CategoryIndex >= 0 ? this.ValidItems[i].CategoryIndex : i;

                double value = item.Value;

                double actualBaseValue = double.NaN;

                // With OverlapsStack the bar starts at BaseValue instead of on top of the stack; a
                // NaN from the Manager also falls back to BaseValue below.
                if (this.IsStacked && !this.OverlapsStack)
                {
                    actualBaseValue = this.Manager.GetCurrentBaseValue(stackIndex, categoryIndex, value < 0);
                }

                if (double.IsNaN(actualBaseValue))
                {
                    actualBaseValue = this.BaseValue;
                }

                // Stacked bars end at base plus value, e.g. base 3 and value 2 give 5; unstacked
                // bars end at the value itself.
                double y1 = this.IsStacked ? actualBaseValue + value : value;

                // On a logarithmic value axis, an end value the axis cannot show is skipped
                // entirely and no rectangle is recorded for it.
                if (this.YAxis.IsLogarithmic() && !this.YAxis.IsValidValue(y1))
                {
                    continue;
                }

                // Unstacked bars start half a unit before the category position, plus the offset
                // already used by earlier series in that category, so series sit side by side.
                double x0 = !this.IsStacked
                                ? categoryIndex - 0.5 + this.Manager.GetCurrentBarOffset(categoryIndex)
                                : this.Manager.GetCategoryValue(categoryIndex, stackIndex, barWidth);
                double x1 = x0 + barWidth;

                // The new end becomes the base for the next series in the same stack, tracked
                // separately for negative and non-negative values.
                if (this.IsStacked)
                {
                    this.Manager.SetCurrentBaseValue(stackIndex, categoryIndex, value < 0, y1);
                }

                // A base that a logarithmic axis cannot show is clamped to the lowest value it can
                // show.
                if (this.YAxis.IsLogarithmic() && !this.YAxis.IsValidValue(actualBaseValue))
                {
                    actualBaseValue = LogarithmicAxis.LowestValidRoundtripValue;
                }

                var rect0 = new OxyRect(
                    this.Transform(actualBaseValue, x0),
                    this.Transform(y1, x1));

                // Each side is trimmed by half the unused width: a 40-pixel slot with BarIntervalK
                // 0.8 loses 4 pixels per side and draws 32.
                double diffX = (rect0.Width * 0.5) * (1 - BarIntervalK);
                
                double diffHeight = rect0.Height;
                double y2 = 0;
                // A non-zero bar thinner than MinBarHeight pixels gets MinBarHeight as its height;
                // zero-height and NaN bars keep their height.
                if (!double.IsNaN(diffHeight) && Math.Abs(rect0.Height) < MinBarHeight && Math.Abs(rect0.Height) > 0)
                {
                    diffHeight = Math.Abs(MinBarHeight);
                    // When x0 is positive, the top moves up by the new height. A 0.5-pixel bar
                    // with MinBarHeight 2 then spans from 2 pixels above its original top down to
                    // that top. Otherwise it grows downward from the original top.
                    if (x0 > 0)
                    {
                        y2 = -diffHeight;
                    }
                    else
                    {
                        y2 = 0;
                    }
                }

                var rect = new OxyRect(rect0.Left + diffX, rect0.Top + y2, rect0.Width * BarIntervalK, diffHeight);

                // Stored in ValidItems order so GetNearestPoint can pair the k-th rectangle with
                // the k-th valid item.
                this.ActualBarRectangles.Add(rect);

                RenderItem(rc, y1, x0, barWidth, item, rect);

                if (this.LabelFormatString != null)
                {
                    this.RenderLabel(rc, item, actualBaseValue, y1, x0, x0 + barWidth);
                }

                // Advances this category's offset, so the next unstacked series draws its bar just
                // after this one.
                if (!this.IsStacked)
                {
                    this.Manager.IncreaseCurrentBarOffset(categoryIndex, barWidth);
                }
            }
        }
        /// <summary>
        /// When true, the tracker snaps horizontally to the centre of the hit bar and keeps the
        /// cursor's vertical position.
        /// </summary>
        public bool IsFixCenter { get; set; } = true;

        /// <summary>
        ///Render multi mark Tracker 
        /// </summary>
        /// <param name="point"></param>
        /// <param name="interpolate"></param>
        /// <returns></returns>
        public override TrackerHitResult GetNearestPoint(ScreenPoint point, bool interpolate)
        {
            // Before the first render there are no rectangles, so there is no hit.
            if (this.ActualBarRectangles == null || this.ValidItems.Count == 0)
            {
                return null;
            }

            int i = 0;
            foreach (var r in this.ActualBarRectangles)
            {
                // Only the horizontal position is tested, and the first rectangle that spans it
                // wins.
                if (r.Left <= point.X && point.X <= r.Right)
                {
                    var item = this.ValidItems[i];

                    int categoryIndex = this.ValidItems[i].CategoryIndex >= 0 ? this.ValidItems[i].CategoryIndex : i;
                    var dp = new DataPoint(categoryIndex, this.ValidItems[i].Value);
                    // Maps the valid-item index back to the index in the source items, so Item is
                    // the bound source object.
                    object closestItem = this.GetItem(this.ValidItemsIndexInversion[i]);

                    return new TrackerHitResult
                    {
                        Series = this,
                        DataPoint = dp,
                        Position = IsFixCenter ? new ScreenPoint(r.Center.X, point.Y) : point,
                        Item = closestItem,
                        Index = i,
                       
                        Text = this.GetTrackerText(item, closestItem, categoryIndex)
                    };
                }

                i++;
            }

            return null;
        }

    }
}
