using Privotec.Table.Core.Rendering.Cell;
using Privotec.Table.Core.Rendering.Engine;
using Privotec.Table.Core.Rendering.Engine.Cell;

namespace Privotec.Table.ComparisonTable
{
    /// <summary>
    /// A comparison-table cell, or part of one, that is one text in a brush key and font size.
    /// </summary>
    public class ComparisonCellTextData : IComparisonTableCellData
    {
        public string Text { get; set; }

        public string Foreground { get; set; }

        public double FontSize { get; set; } = 12;

        public string AnimationBrushKey { get; set; }

        public ICellMetaData GetMetaData()
        {
            var meta = new CellMetaData(CellRenderers.Text) { Value = Text };
            meta.AddAttribute(CellProperties.FontSize, FontSize);
            if (Foreground != null)
            {
                meta.AddAttribute(CellProperties.ForegroundKey, Foreground);
            }
            return meta;
        }
    }
}
