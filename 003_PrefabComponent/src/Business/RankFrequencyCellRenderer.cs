/*
 * Draws the rank-frequency cell in two phases. PreRender wraps a RankFrequencyCellMetaData in a
 * RankFrequencyCellRendererResult that holds a text result for the name at index 0 and one for the
 * value at index 1. Render later lays both out inside the cell bounds. The name is left-aligned
 * with 4 units of padding, and the value is centred in a 31 by 19 rounded badge placed 4 units
 * from the right edge.
 */
using Privotec.Table.Core.Rendering.Cell;
using Privotec.Table.Core.Rendering.Engine;
using Privotec.Table.Core.Rendering.Engine.Cell;
using Privotec.UI;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace PrefabComponent.Business
{
    internal class RankFrequencyCellRenderer : ICellRenderer
    {
        public bool CanRender(ICellMetaData meta)
        {
            return true;
        }

        public void Render(DrawingContext dc, CellRenderResult preResult, Rect bounds)
        {
            if (preResult is RankFrequencyCellRendererResult r)
            {
                r.CellRenderResults[0].FormattedText.MaxLineCount = 1;
                // Reserves 4 for left padding, 4 for the gap, 31 for the badge and 4 for right
                // padding; a 200-wide cell leaves the name at most 157 wide, on a single line.
                r.CellRenderResults[0].FormattedText.MaxTextWidth = bounds.Width - 4 - 4- 31 - 4;
                dc.DrawText(r.CellRenderResults[0].FormattedText, GetNamePosition(r, bounds));
                // For bounds (0, 0, 200, 30) the badge spans x 165 to 196 and y 6 to 25; it is
                // filled only when a background brush key is given, and the brush is looked up in
                // the theme brushes.
                var rect = new Rect(bounds.X + bounds.Width - 4 - 31, bounds.Y + bounds.Height / 2 -9, 31, 19);
                if(!string.IsNullOrEmpty(r.RankFrequencyBackground))
                {
                    dc.DrawRoundedRectangle(Theme.Brushes[r.RankFrequencyBackground], null, rect, 2, 2);
                }
                dc.DrawText(r.CellRenderResults[1].FormattedText, GetRankFrequencyPosition(r, bounds));
            }
        }

        private static Point GetNamePosition(RankFrequencyCellRendererResult result, Rect bounds)
        {
            return new Point(bounds.X + 4, bounds.Y + bounds.Height / 2 - result.CellRenderResults[0].FormattedText.Height / 2);
        }

        private static Point GetRankFrequencyPosition(RankFrequencyCellRendererResult result, Rect bounds)
        {
            // Centres the text on the badge: a 15-wide value in a 200-wide cell gives x = 200 - 4
            // - 23 = 173, so the text runs to 188, around the badge centre at 180.5.
            return new Point(bounds.X + bounds.Width - 4 - (31 + result.CellRenderResults[1].FormattedText.Width) / 2, bounds.Y + bounds.Height / 2 - result.CellRenderResults[1].FormattedText.Height / 2);
        }

        public CellRenderResult PreRender(ICellMetaData meta, RenderContext ctx)
        {
            if (meta is RankFrequencyCellMetaData m)
            {
                // Only RankFrequencyCellMetaData is handled, and any other metadata yields null
                // even though CanRender accepts everything; the font size is recorded on the cell
                // metadata, and the result is stored on meta.RenderResult before it is returned.
                m.AddAttribute(CellProperties.FontSize, 12);
                var result = new RankFrequencyCellRendererResult(m, ctx.AvailableBounds);
                meta.RenderResult = result;
                return result;
            }

            return null;
        }
    }

    internal class RankFrequencyCellRendererResult : CellRenderResult
    {
        public string RankFrequencyBackground { get; set; }
        public List<CellRenderResult> CellRenderResults { get; set; } = new List<CellRenderResult>();

        public RankFrequencyCellRendererResult(RankFrequencyCellMetaData meta, Rect availableBounds)
        {
            CellRenderName = RankFrequencyCellMetaData.RankFrequencyCell;
            // Index 0 is the name and index 1 the value; Render reads both positions without
            // checking the count.
            CellRenderResults.Add(new TextRenderResult(meta.BlockName, availableBounds));

            CellRenderResults.Add(new TextRenderResult(meta.RankFrequency, availableBounds));
            RankFrequencyBackground = meta.RankFrequencyBackground;
            Tag = meta.Tag;

        }
    }
}
