using Privotec.UI;

namespace PrefabComponent.UI
{
    /// <summary>
    /// Theme keys of an output scheme.
    /// </summary>
    public static class TextBlockOutputSchemeExtension
    {
        /// <summary>
        /// Brush key of the text colour of a scheme: limits take the rise/fall colours, data texts
        /// the data colour, dim text the weak grey, highlighted text the strongest.
        /// </summary>
        public static string GetBrushKey(this TextBlockOutputScheme scheme)
        {
            return scheme switch
            {
                TextBlockOutputScheme.DimText => BrushKeys.C3,
                TextBlockOutputScheme.HighlightedText => BrushKeys.C1,
                TextBlockOutputScheme.FloatDataText => BrushKeys.DataFieldValue,
                TextBlockOutputScheme.PercentDataText => BrushKeys.DataFieldValue,
                TextBlockOutputScheme.LimitUp => BrushKeys.DataRise,
                TextBlockOutputScheme.LimitDown => BrushKeys.DataFall,
                _ => BrushKeys.C2
            };
        }
    }
}
