/*
 * Series collection tied to one PlotModel. Each Add method builds one series type, styles it from
 * the model's font and text colour plus theme brushes, and tags it with the key. It then adds the
 * series and returns it for further setup. The string indexer finds a series by that tag. The bar
 * variants default their X and Y axis keys to "y" and "x", swapped compared with the other
 * methods. Colours converted without a key are not recorded, so ToSourceBrushKey reports C2 for
 * them.
 */
using Privotec.UI;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Series;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using static Privotec.UI.BrushKeys;

namespace PrefabComponent.Prefab.Component
{
    public class SeriesCollection : ElementCollection<Series>
    {

        /// <summary>
        /// Read by every Add method for font and text colour, so it must be non-null before any of
        /// them is called.
        /// </summary>
        protected PlotModel Model;
        /// <summary>
        /// Passes null to the base constructor and keeps the model in Model.
        /// </summary>
        public SeriesCollection(PlotModel parent)
            : base(null)
        {
            this.Model = parent;
        }
        /// <summary>
        /// The only method that also sets Title, so this series can show its key as a title.
        /// </summary>
        public PrivotecBarSeries AddPrivotecBarSeries(string seriesKey, string xAxisKey = "y",string yAxisKey="x")
        {
            PrivotecBarSeries barseries = new PrivotecBarSeries
            {
                StrokeColor = Theme.Brushes[BrushKeys.F3].ToOxyColor(),
                StrokeThickness = 0,
                LabelPlacement = LabelPlacement.Outside,
                LabelFormatString = null,
                TextColor = Model.TextColor,
                Font = Model.DefaultFont,
                FontSize = Model.DefaultFontSize,

                XAxisKey = xAxisKey,
                YAxisKey = yAxisKey,
                Tag = seriesKey,
                Title = seriesKey,
            };
            Add(barseries);
            return barseries;
        }
        public Series this[string key]
        {
            get
            {
                // Matches on Tag's string form and returns the earliest-added match, or null when
                // none matches.
                return this.Where(it => it is Series series ? series.Tag?.ToString() == key : false).FirstOrDefault();
            }
        }
        /// <summary>
        /// Same styling as the method above but uses the library BarSeries and sets no Title.
        /// </summary>
        public BarSeries AddBarSeries(string seriesKey, string xAxisKey = "y", string yAxisKey = "x")
        {
            var series = new BarSeries
            {
                StrokeColor = Theme.Brushes[BrushKeys.F3].ToOxyColor(),
                StrokeThickness = 0,
                LabelPlacement = LabelPlacement.Outside,
                LabelFormatString = null,
                TextColor = Model.TextColor,
                Font = Model.DefaultFont,
                FontSize = Model.DefaultFontSize,

                XAxisKey = xAxisKey,
                YAxisKey = yAxisKey,
                Tag = seriesKey,


            };
            this.Add(series);
            return series;
        }
        /// <summary>
        /// Axis keys default to "x" and "y" here, unlike the bar variants.
        /// </summary>
        public HistogramSeries AddHistgramSeries(string seriesKey, string xAxisKey = "x", string yAxisKey = "y")
        {
            var series = new HistogramSeries
            {
                StrokeColor = Theme.Brushes[BrushKeys.F3].ToOxyColor(),
                StrokeThickness = 0,
                LabelPlacement = LabelPlacement.Outside,
                LabelFormatString = null,
                TextColor = Model.TextColor,
                Font = Model.DefaultFont,
                FontSize = Model.DefaultFontSize,

                XAxisKey = xAxisKey,
                YAxisKey = yAxisKey,
                Tag = seriesKey,


            };
            this.Add(series);
            return series;
        }
        /// <summary>
        /// Positive and negative bars share one fill key. These keyed conversions register colours
        /// for reverse lookup.
        /// </summary>
        public LinearBarSeries AddLinearBarSeries(string seriesKey, string xAxisKey = "x", string yAxisKey = "y")
        {
            var series = new LinearBarSeries
            {
                StrokeColor = Theme.Brushes[BrushKeys.F3].ToOxyColor(BrushKeys.F3),
                FillColor = Theme.Brushes[BrushKeys.Green6].ToOxyColor(BrushKeys.Green6),
                NegativeFillColor = Theme.Brushes[BrushKeys.Green6].ToOxyColor(BrushKeys.Green6),
                StrokeThickness = 0,
                TextColor = Model.TextColor,
                Font = Model.DefaultFont,
                FontSize = Model.DefaultFontSize,

                XAxisKey = xAxisKey,
                YAxisKey = yAxisKey,
                Tag = seriesKey,


            };
            this.Add(series);
            return series;
        }
        /// <summary>
        /// Builds the custom pie type but returns it typed as PieSeries. InnerDiameter 0.5 leaves a
        /// hole, giving a full ring starting at angle 0.
        /// </summary>
        public PieSeries AddPieSeries(string seriesKey)
        {
            var series = new PrivotecPieSeries
            {
                StrokeThickness = 0,
                InsideLabelColor = Theme.Brushes[BrushKeys.C2].ToOxyColor(),
                TextColor = Model.TextColor,
                InsideLabelPosition = 0.8,
                InnerDiameter = 0.5,
                Diameter = 1.0,
                AngleSpan = 360,
                StartAngle = 0,

                Font = Model.DefaultFont,
                FontSize = Model.DefaultFontSize,
                Tag = seriesKey
            };
            this.Add(series);
            return series;
        }

        /// <summary>
        /// Markers are styled but hidden by MarkerType.None until a caller changes the type.
        /// </summary>
        public LineSeries AddLineSeries(string seriesKey, string xAxisKey = "x", string yAxisKey = "y")
        {
            var series = new PrivotecLineSeries
            {
                StrokeThickness = 1,
                TextColor = Theme.Brushes[C2].ToOxyColor(C2),

                Font = Model.DefaultFont,
                FontSize = Model.DefaultFontSize,

                Color = Theme.Brushes[Cyan6].ToOxyColor(Cyan6),

                MarkerSize = 4,
                MarkerType = MarkerType.None,
                MarkerStroke = Theme.Brushes[C2].ToOxyColor(),
                MarkerFill = Theme.Brushes[Transparent].ToOxyColor(),
                MarkerStrokeThickness = 1,

                XAxisKey = xAxisKey,
                YAxisKey = yAxisKey,
                Tag = seriesKey
            };
            this.Add(series);
            return series;
        }
        /// <summary>
        /// Hollow circles: transparent fill with a themed outline of width 1.
        /// </summary>
        public ScatterSeries AddScatterSeries(string seriesKey, string xAxisKey = "x", string yAxisKey = "y")
        {
            var series = new PrivotecScatterSeries
            {
                TextColor = Theme.Brushes[C2].ToOxyColor(),
                Font = Model.DefaultFont,
                FontSize = Model.DefaultFontSize,

                MarkerSize = 6,
                MarkerFill = OxyColors.Transparent,

                MarkerType = MarkerType.Circle,
                MarkerStroke = Theme.Brushes[C1].ToOxyColor(C1),
                MarkerStrokeThickness = 1,

                XAxisKey = xAxisKey,
                YAxisKey = yAxisKey,
                Tag = seriesKey
            };
            this.Add(series);
            return series;
        }
        /// <summary>
        /// The DataField names bind items to properties X, Open, High, Low and Close when an items
        /// source is used.
        /// </summary>
        public CandleStickSeries AddCandleStickSeries(string seriesKey, string xAxisKey = "x", string yAxisKey = "y")
        {
            var series = new CandleStickSeries
            {
                TextColor = Theme.Brushes[C2].ToOxyColor(),
                Font = Model.DefaultFont,
                FontSize = Model.DefaultFontSize,

                Color = OxyColors.Black,
                DataFieldX = "X",
                DataFieldClose = "Close",
                DataFieldHigh = "High",
                DataFieldLow = "Low",
                DataFieldOpen = "Open",

                DecreasingColor = Theme.Brushes[DataFall].ToOxyColor(),
                IncreasingColor = Theme.Brushes[DataRise].ToOxyColor(),

                XAxisKey = xAxisKey,
                YAxisKey = yAxisKey,
                Tag = seriesKey
            };
            this.Add(series);
            return series;
        }
    }
}
