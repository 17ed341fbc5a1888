using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using PrefabComponent.Interface;
using Privotec.UI;

namespace PrefabComponent.Prefab.Component
{
    /// <summary>
    /// A chart over one plot model: its series (kept in the plot), legend, tracker rows and the
    /// value ("y") axis range. PrivotecSimpleChart draws it.
    /// </summary>
    public class PrivotecSimpleChartViewModel : ObservableObject
    {
        /// <summary>
        /// The value axis ("y", left, solid grid lines) of the bar and line charts.
        /// </summary>
        protected static LinearAxis CreateValueAxis()
        {
            return new LinearAxis
            {
                Key = "y",
                Position = AxisPosition.Left,
                TickStyle = TickStyle.None,
                TextColor = Theme.Brushes[BrushKeys.C2].ToOxyColor(),
                MajorGridlineColor = Theme.Brushes[BrushKeys.L1].ToOxyColor(),
                MajorGridlineStyle = LineStyle.Solid,
                Font = PrivotecBarChartInfo.DefaultFont,
                FontSize = PrivotecBarChartInfo.DefaultFontSize
            };
        }

        /// <summary>
        /// The x axis ("x", bottom) of the bar and line charts.
        /// </summary>
        protected static TAxis CreateXAxis<TAxis>() where TAxis : Axis, new()
        {
            return new TAxis
            {
                Key = "x",
                Position = AxisPosition.Bottom,
                TickStyle = TickStyle.None,
                TextColor = Theme.Brushes[BrushKeys.C2].ToOxyColor(),
                MajorGridlineColor = Theme.Brushes[BrushKeys.L1].ToOxyColor(),
                Font = PrivotecBarChartInfo.DefaultFont,
                FontSize = PrivotecBarChartInfo.DefaultFontSize
            };
        }

        public PrivotecSimpleChartViewModel()
        {
            SeriesCollection = new SeriesCollection(PlotModel);
            SeriesCollection.CollectionChanged += (s, e) =>
            {
                foreach (var removed in e.RemovedItems)
                {
                    PlotModel.Series.Remove(removed);
                }
                foreach (var added in e.AddedItems)
                {
                    PlotModel.Series.Add(added);
                }
            };
            Legend = new PrivotecChartLegend(PlotModel);
        }

        public PrivotecPlotModel PlotModel { get; } = new PrivotecPlotModel();

        public SeriesCollection SeriesCollection { get; }

        public PrivotecChartLegend Legend { get; }

        /// <summary>
        /// The first line series of the chart; null when it has none.
        /// </summary>
        public virtual LineSeries DefaultSeries => SeriesCollection.OfType<LineSeries>().FirstOrDefault();

        /// <summary>
        /// On a theme change: the series that take their colours from the theme replot, then the
        /// chart redraws.
        /// </summary>
        public virtual void RaiseThemeColorChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (var series in SeriesCollection.OfType<IThemeColorChanged>())
            {
                series.Replot();
            }
            InvalidatePlot(false);
        }

        /// <summary>
        /// One tracker row per visible series: its title and its value at the hit index.
        /// </summary>
        public List<TrackerDataSource> MakeDefaultTrackerSource(TrackerHitResult args)
        {
            var index = (int)args.Index;
            var rows = new List<TrackerDataSource>();
            foreach (var series in PlotModel.Series.Where(s => s.IsVisible))
            {
                double? value = series switch
                {
                    DataPointSeries line when index >= 0 && index < line.Points.Count => line.Points[index].Y,
                    BarSeries bar when index >= 0 && index < bar.Items.Count => bar.Items[index].Value,
                    _ => null
                };
                if (value.HasValue)
                {
                    rows.Add(new TrackerDataSource
                    {
                        Key = new TrackerDataItem { Text = series.Title, ForegroundKey = BrushKeys.C1 },
                        Value = new TrackerDataItem { Text = value.Value.ToString(), ForegroundKey = BrushKeys.C1 }
                    });
                }
            }
            return rows;
        }

        /// <summary>
        /// Replaces the points (line series), items (bar series) or slices (pie series) of
        /// the series at this index; a title that is not empty renames it.
        /// </summary>
        public void UpdateSeries<T>(IEnumerable items, int index = 0, string title = null) where T : Series
        {
            if (index < 0 || index >= SeriesCollection.Count || SeriesCollection[index] is not T series)
            {
                return;
            }
            switch (series)
            {
                case DataPointSeries line:
                    line.Points.Clear();
                    line.Points.AddRange(items.Cast<DataPoint>());
                    break;
                case BarSeries bar:
                    bar.Items.Clear();
                    bar.Items.AddRange(items.Cast<BarItem>());
                    break;
                case PieSeries pie:
                    pie.Slices.Clear();
                    foreach (PieSlice slice in items)
                    {
                        pie.Slices.Add(slice);
                    }
                    break;
            }
            if (!string.IsNullOrEmpty(title))
            {
                series.Title = title;
            }
        }

        /// <summary>
        /// Sets the value axis ("y") range and tick step.
        /// </summary>
        public void UpdateYLabels(double min, double max, double interval)
        {
            SetRange(PlotModel.Axes.FirstOrDefault(a => a.Key == "y"), min, max, interval);
        }

        public void InvalidatePlot(bool updateData)
        {
            PlotModel.InvalidatePlot(updateData);
        }

        protected static void SetRange(Axis axis, double min, double max, double step)
        {
            if (axis == null)
            {
                return;
            }
            axis.Minimum = min;
            axis.Maximum = max;
            axis.MajorStep = step > 0 ? step : double.NaN;
        }
    }
}
