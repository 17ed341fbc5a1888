namespace PrefabComponent.UI
{
    /// <summary>
    /// How a text of a key/value block is shown: its colour follows the scheme.
    /// </summary>
    public enum TextBlockOutputScheme
    {
        Default,
        DimText,
        HighlightedText,
        RegularText,
        FloatDataText,
        PercentDataText,
        LimitUp,
        LimitDown
    }
}
