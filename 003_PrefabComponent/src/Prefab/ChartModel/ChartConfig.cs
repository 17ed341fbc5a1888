/*
 * Defines the configuration objects for bar, pie, scatter and line charts, which are read and
 * written with System.Text.Json and typed with OxyPlot enums and OxyThickness. Each chart config
 * is a root object holding axis models, series models, a PlotConfigModel and, except for the pie
 * config, a LegendModel. All of these start default-constructed, so a new config has no null
 * parts. Series models share common settings through SeriesModel and carry their data as
 * non-generic IEnumerable properties, each with its own converter. Color properties hold BrushKeys
 * names rather than color values.
 */
using Newtonsoft.Json.Converters;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Legends;
using OxyPlot.Series;
using PrefabComponent.Prefab.ChartComponent;
using PrefabComponent.Prefab.Component;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Markup;
using Privotec.UI;

namespace PrefabComponent.Prefab.ChartModel
{
    /// <summary>
    /// Serializes OxyThickness through a WPF Thickness, so plotMargins appears in JSON in the
    /// Thickness object form with Left, Top, Right and Bottom, and reading passes those four values
    /// in the same order to the OxyThickness constructor.
    /// </summary>
    internal class OxyThicknessConverter : JsonConverter<OxyThickness>
    {
        public override OxyThickness Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The caller's options are passed down, so its naming and number settings also apply
            // to the inner Thickness; a malformed object makes the deserializer throw rather than
            // return a partial margin.
            Thickness thickness = JsonSerializer.Deserialize<Thickness>(ref reader, options);
            return new OxyThickness(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
        }

        public override void Write(Utf8JsonWriter writer, OxyThickness value, JsonSerializerOptions options)
        {
            // Writing mirrors Read value by value, so a margin written here reads back as the same
            // four numbers.
            JsonSerializer.Serialize(writer, new Thickness(value.Left, value.Top, value.Right, value.Bottom), options);
        }
    }

    /// <summary>
    /// Legend settings. The serializer constructs the object first and then sets only the keys that
    /// are present, so a missing key keeps the initial value given here. Numeric settings without
    /// an initializer fall back to 0, and LegendTitleFont falls back to null.
    /// </summary>
    public class LegendModel
    {
        /// <summary>
        /// 图例边框粗细
        /// </summary>
        [JsonPropertyName("LegendBorderThickness")]
        public double LegendBorderThickness
        {
            get;
            set;
        }

        [JsonPropertyName("LegendItemSpacing")]
        public double LegendItemSpacing
        {
            get;
            set;
        }

        [JsonPropertyName("LegendMargin")]
        public double LegendMargin
        {
            get;
            set;
        }

        [JsonPropertyName("LegendPadding")]
        public double LegendPadding
        {
            get;
            set;
        }

        [JsonPropertyName("LegendTitleFontSize")]
        public double LegendTitleFontSize
        {
            get;
            set;
        }

        [JsonPropertyName("LegendTitleFont")]
        public string LegendTitleFont
        {
            get;
            set;
        }

        /// <summary>
        /// The enum properties here and on the axis and series models have no converter attached,
        /// so they are written as numbers unless the serializer options add a string enum
        /// converter.
        /// </summary>
        [JsonPropertyName("LegendPosition")]
        public LegendPosition LegendPosition
        {
            get;
            set;
        }

        [JsonPropertyName("LegendPlacement")]
        public LegendPlacement LegendPlacement
        {
            get;
            set;
        }

        [JsonPropertyName("LegendOrientation")]
        public LegendOrientation LegendOrientation
        {
            get;
            set;
        }

        /// <summary>
        /// The legend stays visible unless the JSON sets this to false, whereas IsAxisVisible on
        /// the axis models starts at false.
        /// </summary>
        [JsonPropertyName("IsLegendVisible")]
        public bool IsLegendVisible
        { get; set; } = true;
        /// <summary>
        /// 图例背景颜色
        ///</summary>
        [JsonPropertyName("LegendBackground")]
        public string LegendBackground
        { get; set; } = Privotec.UI.BrushKeys.Transparent;
        /// <summary>
        /// 文字
        /// </summary>
        [JsonPropertyName("TextColor")]
        public string TextColor
        { get; set; } = Privotec.UI.BrushKeys.C2;
        /// <summary>
        /// 序列不可见文字
        /// </summary>
        [JsonPropertyName("SeriesInvisibleTextColor")]
        public string SeriesInvisibleTextColor { get; set; } = Privotec.UI.BrushKeys.C3;
        /// <summary>
        /// 图例文字颜色
        /// </summary>
        [JsonPropertyName("LegendTextColor")]
        public string LegendTextColor { get; set; } = Privotec.UI.BrushKeys.C2;

    }
    #region AIX
    /// <summary>
    /// Base of the axis models; Type is a plain string under the lowercase key type, and nothing
    /// here restricts its value.
    /// </summary>
    public class AixsModel
    {
        [JsonPropertyName("type")]
        public string Type
        {
            get;
            set;
        }


    }

    /// <summary>
    /// 分类轴
    /// </summary>
    public class CategoryAxisModel : LinearAxisModel
    {
        /// <summary>
        /// The category axis inherits every LinearAxisModel setting; unlike the series data lists,
        /// this IEnumerable has no converter, so reading it relies on the serializer's default
        /// handling of a non-generic collection.
        /// </summary>
        [JsonPropertyName("itemsSource")]
        public IEnumerable ItemsSource
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Linear axis settings, also inherited by CategoryAxisModel. Every limit, step, margin and
    /// count without an initializer starts at 0 and every bool starts at false. IsAxisVisible and
    /// IsPanEnabled therefore stay off unless the JSON sets them to true.
    /// </summary>
    public class LinearAxisModel : AixsModel
    {
        [JsonPropertyName("Layer")]
        public AxisLayer Layer
        {
            get;
            set;
        }

        [JsonPropertyName("PositionAtZeroCrossing")]
        public bool PositionAtZeroCrossing
        {
            get;
            set;
        }

        [JsonPropertyName("PositionTier")]
        public int PositionTier
        {
            get;
            set;
        }

        /// <summary>
        /// Both absolute limits are 0 when their keys are omitted, and so are the filter values
        /// below.
        /// </summary>
        [JsonPropertyName("AbsoluteMaximum")]
        public double AbsoluteMaximum
        {
            get;
            set;
        }

        [JsonPropertyName("AbsoluteMinimum")]
        public double AbsoluteMinimum
        {
            get;
            set;
        }

        [JsonPropertyName("MinimumMajorIntervalCount")]
        public double MinimumMajorIntervalCount
        {
            get;
            set;
        }

        [JsonPropertyName("MaximumMajorIntervalCount")]
        public double MaximumMajorIntervalCount
        {
            get;
            set;
        }


        [JsonPropertyName("FilterMaxValue")]
        public double FilterMaxValue
        {
            get;
            set;
        }

        [JsonPropertyName("FilterMinValue")]
        public double FilterMinValue
        {
            get;
            set;
        }

        [JsonPropertyName("IntervalLength")]
        public double IntervalLength
        {
            get;
            set;
        }

        [JsonPropertyName("IsPanEnabled")]
        public bool IsPanEnabled
        {
            get;
            set;
        }

        [JsonPropertyName("MajorStep")]
        public double MajorStep
        {
            get;
            set;
        }

        [JsonPropertyName("MinorStep")]
        public double MinorStep
        {
            get;
            set;
        }

        [JsonPropertyName("MaximumMargin")]
        public double MaximumMargin
        {
            get;
            set;
        }

        [JsonPropertyName("MinimumMargin")]
        public double MinimumMargin
        {
            get;
            set;
        }


        [JsonPropertyName("IsAxisVisible")]
        public bool IsAxisVisible
        {
            get;
            set;
        }

        [JsonPropertyName("AxisDistance")]
        public double AxisDistance
        {
            get;
            set;
        }

        [JsonPropertyName("TickStyle")]
        public TickStyle TickStyle
        {
            get;
            set;
        }

        /// <summary>
        /// 坐标刻度粗细
        /// </summary>
        [JsonPropertyName("AxislineThickness")]
        public double AxislineThickness
        {
            get;
            set;
        }

        [JsonPropertyName("FontSize")]
        public double FontSize
        {
            get;
            set;
        }

        [JsonPropertyName("Font")]
        public string Font
        {
            get;
            set;
        }

        /// <summary>
        /// 刻度颜色
        /// </summary>
        [JsonPropertyName("TicklineColor")]
        public string TicklineColor
        { get; set; } = Privotec.UI.BrushKeys.L1;

        [JsonPropertyName("Angle")]
        public double Angle
        {
            get;
            set;
        }

        /// <summary>
        /// Axis text color uses the key TextColor with a capital T, while SeriesModel uses
        /// textColor; System.Text.Json matches names case-sensitively by default, so each config
        /// must use the exact spelling.
        /// </summary>
        [JsonPropertyName("TextColor")]
        public string TextColor
        { get; set; } = Privotec.UI.BrushKeys.C2;

        [JsonPropertyName("MajorGridlineColor")]
        public string MajorGridlineColor
        { get; set; } = Privotec.UI.BrushKeys.L1;

        [JsonPropertyName("MinorGridlineColor")]
        public string MinorGridlineColor
        { get; set; } = Privotec.UI.BrushKeys.L1;

    }
    #endregion

    #region Series
    /// <summary>
    /// Settings shared by every series kind; the subclasses add their own data list and
    /// kind-specific styling.
    /// </summary>
    public class SeriesModel
    {
        [JsonPropertyName("type")]
        public string Type
        {
            get;
            set;
        }

        [JsonPropertyName("title")]
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Tag is stored under the JSON key seriesKey, so a key named tag is not bound to it,
        /// because unknown keys are skipped by default.
        /// </summary>
        [JsonPropertyName("seriesKey")]
        public string Tag
        {
            get;
            set;
        }

        [JsonPropertyName("strokeThickness")]
        public double StrokeThickness
        {
            get;
            set;
        }

        [JsonPropertyName("font")]
        public string Font
        {
            get;
            set;
        }

        [JsonPropertyName("fontSize")]
        public double FontSize
        {
            get;
            set;
        }

        /// <summary>
        /// 文字
        /// </summary>
        [JsonPropertyName("textColor")]
        public string TextColor
        { get; set; } = Privotec.UI.BrushKeys.C2;

        [JsonPropertyName("LabelFormatString")]
        public string LabelFormatString
        {
            get;
            set;
        }

        /// <summary>
        /// Labels are placed Inside when the key is absent; LabelMargin and LabelFormatString have
        /// no initializer.
        /// </summary>
        [JsonPropertyName("LabelPlacement")]
        public LabelPlacement LabelPlacement
        { get; set; } = LabelPlacement.Inside;

        [JsonPropertyName("LabelMargin")]
        public double LabelMargin
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Pie series. Diameter 1, inner diameter 0.5 and a 360-degree span are kept when their keys
    /// are missing, while StartAngle starts at 0.
    /// </summary>
    public class PieSeriesModel : SeriesModel
    {
        [JsonPropertyName("insideLabelPosition")]
        public double InsideLabelPosition
        {
            get;
            set;
        }

        [JsonPropertyName("insideLabelColor")]
        public string InsideLabelColor
        { get; set; } = Privotec.UI.BrushKeys.C2;

        [JsonPropertyName("innerDiameter")]
        public double InnerDiameter
        { get; set; } = 0.5;

        [JsonPropertyName("diameter")]
        public double Diameter
        { get; set; } = 1;

        [JsonPropertyName("StartAngle")]
        public double StartAngle
        {
            get;
            set;
        }

        [JsonPropertyName("angleSpan")]
        public double AngleSpan
        { get; set; } = 360;

        /// <summary>
        /// Slice data goes through Itemsource2PieSliceConverter under the key itemsSource; the
        /// property is a non-generic IEnumerable, so its elements are whatever that converter
        /// yields.
        /// </summary>
        [JsonPropertyName("itemsSource")]
        [JsonConverter(typeof(Itemsource2PieSliceConverter))]
        public IEnumerable Slices
        {
            get;
            set;
        }
    }

    /// <summary>
    /// One bar value with its own color key, which defaults to Blue6.
    /// </summary>
    public class BarItemModel
    {
        /// <summary>
        /// DoubleNaNConverter takes over this value's JSON handling; the default double handling of
        /// System.Text.Json cannot write NaN as a number without extra options.
        /// </summary>
        [JsonPropertyName("value")]
        [JsonConverter(typeof(DoubleNaNConverter))]
        public double Value
        {
            get;
            set;
        }

        /// <summary>
        /// 数字颜色
        /// </summary>
        [JsonPropertyName("color")]
        public string Color
        { get; set; } = Privotec.UI.BrushKeys.Blue6;

    }

    /// <summary>
    /// One pie slice with a label, a value and a fill key; Value uses the same NaN converter as
    /// BarItemModel.
    /// </summary>
    public class PieItemModel
    {
        [JsonPropertyName("label")]
        public string Label
        {
            get;
            set;
        }

        [JsonPropertyName("value")]
        [JsonConverter(typeof(DoubleNaNConverter))]
        public double Value
        {
            get;
            set;
        }

        [JsonPropertyName("fill")]
        public string Fill
        { get; set; } = Privotec.UI.BrushKeys.Blue6;

    }

    /// <summary>
    /// One scatter point. Its doubles have no converter, so they use the serializer's default
    /// number handling, which rejects NaN and infinity unless the options allow named literals. The
    /// stroke key defaults to C1 and the fill key to Transparent.
    /// </summary>
    public class ScatterPointModel
    {
        [JsonPropertyName("x")]
        public double X
        {
            get;
            set;
        }

        [JsonPropertyName("y")]
        public double Y
        {
            get;
            set;
        }

        [JsonPropertyName("size")]
        public double Size
        {
            get;
            set;
        }

        [JsonPropertyName("value")]
        public double Value
        {
            get;
            set;
        }

        [JsonPropertyName("strokeColor")]
        public string StrokeColor
        { get; set; } = Privotec.UI.BrushKeys.C1;

        [JsonPropertyName("fillColor")]
        public string FillColor
        { get; set; } = Privotec.UI.BrushKeys.Transparent;

    }

    /// <summary>
    /// Bar series settings. When keys are missing, fill is Blue6, negative fill and stroke are F3,
    /// BarIntervalK is 1, and IsStacked and OverlapsStack are false.
    /// </summary>
    public class BarSeriesModel : SeriesModel
    {
        [JsonPropertyName("IsStacked")]
        public bool IsStacked
        {
            get;
            set;
        }
        [JsonPropertyName("OverlapsStack")]
        public bool OverlapsStack
        {
            get;
            set;
        }

        [JsonPropertyName("StackGroup")]
        public string StackGroup
        {
            get;
            set;
        }

        [JsonPropertyName("ValueField")]
        public string ValueField
        {
            get;
            set;
        }

        [JsonPropertyName("FillColor")]
        public string FillColor
        { get; set; } = Privotec.UI.BrushKeys.Blue6;

        [JsonPropertyName("NegativeFillColor")]
        public string NegativeFillColor
        { get; set; } = Privotec.UI.BrushKeys.F3;

        [JsonPropertyName("BarIntervalK")]
        public double BarIntervalK
        { get; set; } = 1;

        [JsonPropertyName("strokeColor")]
        public string StrokeColor
        { get; set; } = Privotec.UI.BrushKeys.F3;

        /// <summary>
        /// Bar data uses the key ItemSource, singular with a capital I, unlike the itemsSource key
        /// of the pie series and category axis, and it is handled by Itemsource2BarItemConverter.
        /// </summary>
        [JsonPropertyName("ItemSource")]
        [JsonConverter(typeof(Itemsource2BarItemConverter))]
        public IEnumerable Items
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Scatter series. Marker size defaults to 6 while marker stroke thickness starts at 0, and
    /// points go through Itemsource2ScatterPointConverter under the key Points.
    /// </summary>
    public class ScatterSeriesModel : SeriesModel
    {
        [JsonPropertyName("markerType")]
        public MarkerType MarkerType
        {
            get;
            set;
        }

        [JsonPropertyName("markerSize")]
        public double MarkerSize
        { get; set; } = 6;

        [JsonPropertyName("markerStrokeThickness")]
        public double MarkerStrokeThickness
        {
            get;
            set;
        }

        [JsonPropertyName("markerFill")]
        public string MarkerFill
        { get; set; } = Privotec.UI.BrushKeys.F3;

        [JsonPropertyName("markerStroke")]
        public string MarkerStroke
        { get; set; } = Privotec.UI.BrushKeys.C1;

        /// <summary>
        /// 分散点
        /// </summary>
        [JsonPropertyName("Points")]
        [JsonConverter(typeof(Itemsource2ScatterPointConverter))]
        public IEnumerable Points
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Line series with marker and broken-line styling. Its keys mix casing: MarkerSize and
    /// MarkerFill are capitalized, while markerType, markerStrokeThickness and markerStroke are
    /// lowercase. JSON must match each one exactly, and points go through
    /// Itemsource2LineDataPointConverter.
    /// </summary>
    public class LineSeriesModel : SeriesModel
    {

        /// <summary>
        /// 线的颜色
        /// </summary>
        [JsonPropertyName("Color")]
        public string Color
        { get; set; } = Privotec.UI.BrushKeys.C1;

        [JsonPropertyName("BrokenLineColor")]
        public string BrokenLineColor
        { get; set; } = Privotec.UI.BrushKeys.C1;

        [JsonPropertyName("BrokenLineStyle")]
        public LineStyle BrokenLineStyle
        {
            get;
            set;
        }

        [JsonPropertyName("BrokenLineThickness")]
        public double BrokenLineThickness
        {
            get;
            set;
        }

        [JsonPropertyName("LineJoin")]
        public LineJoin LineJoin
        {
            get;
            set;
        }

        [JsonPropertyName("LineStyle")]
        public LineLegendPosition LineStyle
        {
            get;
            set;
        }

        [JsonPropertyName("LineLegendPosition")]
        public LineLegendPosition LineLegendPosition
        {
            get;
            set;
        }

        [JsonPropertyName("MarkerResolution")]
        public int MarkerResolution
        {
            get;
            set;
        }

        [JsonPropertyName("markerType")]
        public MarkerType MarkerType
        {
            get;
            set;
        }

        [JsonPropertyName("MarkerSize")]
        public double MarkerSize
        { get; set; } = 6;

        [JsonPropertyName("MarkerFill")]
        public string MarkerFill
        { get; set; } = Privotec.UI.BrushKeys.F3;

        [JsonPropertyName("markerStrokeThickness")]
        public double MarkerStrokeThickness
        {
            get;
            set;
        }

        [JsonPropertyName("markerStroke")]
        public string MarkerStroke
        { get; set; } = Privotec.UI.BrushKeys.C1;

        /// <summary>
        /// 折线点
        /// </summary>
        [JsonPropertyName("Points")]
        [JsonConverter(typeof(Itemsource2LineDataPointConverter))]
        public IEnumerable Points
        {
            get;
            set;
        }
    }

    #endregion

    #region Chart
    /// <summary>
    /// Plot-wide settings shared by every chart config. DefaultFontSize defaults to 11, while
    /// TitlePadding and the margins start at zero when omitted.
    /// </summary>
    public class PlotConfigModel
    {
        [JsonPropertyName("Title")]
        public string Title
        {
            get;
            set;
        }

        [JsonPropertyName("TitlePadding")]
        public double TitlePadding
        {
            get;
            set;
        }

        /// <summary>
        /// The margins pass through OxyThicknessConverter, so this key holds the Thickness object
        /// form rather than a number or a string.
        /// </summary>
        [JsonPropertyName("plotMargins")]
        [JsonConverter(typeof(OxyThicknessConverter))]
        public OxyThickness PlotMargins
        {
            get;
            set;
        }

        [JsonPropertyName("TrackerTemplateName")]
        public string TrackerTemplateName
        {
            get;
            set;
        }

        /// <summary>
        /// 文字颜色
        /// </summary>
        [JsonPropertyName("TextColor")]
        public string TextColor
        { get; set; } = Privotec.UI.BrushKeys.C2;

        [JsonPropertyName("PlotAreaBorderColor")]
        public string PlotAreaBorderColor
        { get; set; } = Privotec.UI.BrushKeys.L2;

        [JsonPropertyName("DefaultFont")]
        public string DefaultFont
        { get; set; } = Privotec.UI.BrushKeys.L2;

        [JsonPropertyName("DefaultFontSize")]
        public double DefaultFontSize
        { get; set; } = 11;
    }

    /// <summary>
    /// Root config of a bar chart: a category x axis, a linear y axis, any number of bar series,
    /// and plot and legend settings. Type starts as BarChart and is replaced if the JSON carries a
    /// type key. Nested objects start non-null, but an explicit JSON null sets them to null.
    /// </summary>
    public class BarChartConfigModel
    {
        [JsonPropertyName("type")]
        public string Type
        { get; set; } = "BarChart";
        /// <summary>
        /// 分类轴
        /// </summary>
        [JsonPropertyName("xAxis")]
        public CategoryAxisModel XAxis
        { get; set; } = new CategoryAxisModel();
        /// <summary>
        /// 数值轴
        /// </summary>
        [JsonPropertyName("yAxis")]
        public LinearAxisModel YAxis
        { get; set; } = new LinearAxisModel();

        [JsonPropertyName("series")]
        public List<BarSeriesModel> Series
        { get; set; } = new List<BarSeriesModel>();

        [JsonPropertyName("plotModel")]
        public PlotConfigModel PlotModel
        { get; set; } = new PlotConfigModel();

        [JsonPropertyName("legendModel")]
        public LegendModel LegendModel
        { get; set; } = new LegendModel();

    }

    /// <summary>
    /// Root config of a pie chart, holding one series object rather than a list, with no axes and
    /// no legend model.
    /// </summary>
    public class PieChartConfigModel
    {
        [JsonPropertyName("type")]
        public string Type
        { get; set; } = "PieChart";

        [JsonPropertyName("series")]
        public PieSeriesModel Series
        { get; set; } = new PieSeriesModel();

        [JsonPropertyName("plotModel")]
        public PlotConfigModel PlotModel
        { get; set; } = new PlotConfigModel();

    }

    /// <summary>
    /// Shared root for charts with two linear axes. The series list lives in each subclass because
    /// its element type differs, and both subclasses use the key series for it.
    /// </summary>
    public class PointSeriesChartConfigModel
    {
        [JsonPropertyName("type")]
        public string Type
        { get; set; } = "ScatterChart";

        [JsonPropertyName("xAxis")]
        public LinearAxisModel XAxis
        { get; set; } = new LinearAxisModel();

        [JsonPropertyName("yAxis")]
        public LinearAxisModel YAxis
        { get; set; } = new LinearAxisModel();

        [JsonPropertyName("plotModel")]
        public PlotConfigModel PlotModel
        { get; set; } = new PlotConfigModel();

        [JsonPropertyName("legendModel")]
        public LegendModel LegendModel
        { get; set; } = new LegendModel();
    }

    /// <summary>
    /// Keeps the base Type value ScatterChart, since it sets nothing in a constructor.
    /// </summary>
    public class ScatterChartConfigModel : PointSeriesChartConfigModel
    {
        [JsonPropertyName("series")]
        public List<ScatterSeriesModel> Series
        { get; set; } = new List<ScatterSeriesModel>();
    }

    public class LineChartConfigModel : PointSeriesChartConfigModel
    {
        /// <summary>
        /// This body runs after the base initializers, so on construction Type changes from
        /// ScatterChart to LineChart; during deserialization a type key in the JSON is applied
        /// afterwards and wins.
        /// </summary>
        public LineChartConfigModel()
        {
            Type = "LineChart";
        }
        [JsonPropertyName("series")]
        public List<LineSeriesModel> Series
        { get; set; } = new List<LineSeriesModel>();
    }
    #endregion
}
