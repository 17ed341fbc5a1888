/*
 * Supplies static font defaults for bar charts and a per-chart tracker title format string, which
 * defaults to a composite format that inserts its first argument unchanged.
 */
using PrefabComponent.Util.Style;

namespace PrefabComponent.Prefab.Component
{
    public class PrivotecBarChartInfo
    {
        public static double DefaultFontSize { get; } = 11;
        public static double DefaultTitleFontSize { get; } = 13;
        public static string DefaultFont { get; } = UIStyleHelper.TitleBarFontName;
        public static double DefaultFontWeight { get; } = 400;

        public string TrackerTitleFormatString { get; set; } = "{0}";
    }
}
