using System.Windows;
using Privotec.Table.Core.Rendering.Cell;
using Privotec.Table.Core.Rendering.Engine;
using Privotec.Table.Core.Rendering.Engine.Cell;
using Privotec.Table.Core.ViewModels;
using Privotec.Table.Core.ViewModels.Data;

namespace Privotec.Table.Core.ContentProviders
{
    /// <summary>
    /// Builds the content of a column's cells. The base gives one text in the brush and
    /// alignment of the column; panels derive to build their own (e.g. several text segments).
    /// </summary>
    public class TextContentProvider
    {
        public virtual ICellMetaData GetCellContent(CellData cellData, ColumnViewModel column, RowData sourceObject)
        {
            var content = new CellMetaData(CellRenderers.Text)
            {
                Value = cellData.Text,
                HorizontalAlignment = ToHorizontalAlignment((TextAlignment)column.Alignment),
            };
            content.AddAttribute(CellProperties.FontSize, column.CellFontSize);
            content.AddAttribute(CellProperties.Margin, column.CellTextMargin);
            if (cellData.ForegroundKey != null)
            {
                content.AddAttribute(CellProperties.ForegroundKey, cellData.ForegroundKey);
            }
            return content;
        }

        /// <summary>
        /// Adds one text segment in a brush, size and alignment to a combined cell.
        /// </summary>
        protected static void AddTextSegment(IconTextComboMetaData compoundData, string text, string brushKey, double fontSize, HorizontalAlignment alignment)
        {
            var segment = new CellMetaData(CellRenderers.Text) { Value = text, HorizontalAlignment = alignment };
            segment.AddAttribute(CellProperties.FontSize, fontSize);
            segment.AddAttribute(CellProperties.ForegroundKey, brushKey);
            compoundData.CellMetaDatas.Add(segment);
        }

        private static HorizontalAlignment ToHorizontalAlignment(TextAlignment alignment)
        {
            return alignment switch
            {
                TextAlignment.Right => HorizontalAlignment.Right,
                TextAlignment.Center => HorizontalAlignment.Center,
                _ => HorizontalAlignment.Left,
            };
        }
    }
}
