namespace Privotec.Table.Core.Rendering.Cell
{
    /// <summary>
    /// Attribute keys of cell content.
    /// </summary>
    public static class CellProperties
    {
        public const string FontSize = "FontSize";
        public const string ForegroundKey = "ForegroundKey";
        public const string Margin = "Margin";
    }
}
