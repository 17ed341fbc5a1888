/*
 * Draws the rotation cell. PreRender builds a RotationCellRendererResult with the name text at
 * index 0 followed by one text for each field value. Render lays the values out from the right
 * edge leftwards and gives the name whatever width remains. The name is trimmed with an ellipsis
 * on one line, and it is skipped entirely when the values leave no room for it.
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
    internal class RotationCellRenderer : ICellRenderer
    {
        public bool CanRender(ICellMetaData meta)
        {
            return true;
        }

        public void Render(DrawingContext dc, CellRenderResult preResult, Rect bounds)
        {
            if (preResult is RotationCellRendererResult r)
            {
                r.CellRenderResults[0].FormattedText.Trimming = TextTrimming.CharacterEllipsis;
                r.CellRenderResults[0].FormattedText.MaxLineCount = 1;
                // The 12 covers 4 of left padding, 4 of right padding and a 4 gap before the
                // values; with a width of 150 and values 30 and 40 wide, 68 is left for the name.
                var nameWidth = bounds.Width - 12;
                var x = bounds.X + bounds.Width - 4;
                var centerY = bounds.Y + bounds.Height / 2;
                // Walks the values backwards so the last one sits at the right edge, and places
                // them edge to edge; in the 150-wide example the 40-wide value is drawn at x 106
                // and the 30-wide one at x 76, while the name ends by x 72.
                for(int i = r.CellRenderResults.Count - 1; i > 0; i--)
                {
                    nameWidth -= r.CellRenderResults[i].FormattedText.Width;
                    dc.DrawText(r.CellRenderResults[i].FormattedText, new Point(x - r.CellRenderResults[i].FormattedText.Width, centerY - r.CellRenderResults[i].FormattedText.Height / 2));
                    x -= r.CellRenderResults[i].FormattedText.Width;
                }
                if (nameWidth > 0)
                {
                    r.CellRenderResults[0].FormattedText.MaxTextWidth = nameWidth;
                    dc.DrawText(r.CellRenderResults[0].FormattedText, new Point(bounds.X + 4, bounds.Y + bounds.Height / 2 - r.CellRenderResults[0].FormattedText.Height / 2));
                }
                
            }
        }

        public CellRenderResult PreRender(ICellMetaData meta, RenderContext ctx)
        {
            if (meta is RotationCellMetaData m)
            {
                // Only RotationCellMetaData is handled, and other metadata returns null; the
                // result is also stored on meta.RenderResult.
                m.AddAttribute(CellProperties.FontSize, 12);
                var result = new RotationCellRendererResult(m, ctx.AvailableBounds);
                meta.RenderResult = result;
                return result;
            }

            return null;
        }
    }

    internal class RotationCellRendererResult : CellRenderResult
    {
        public List<CellRenderResult> CellRenderResults { get; set; } = new List<CellRenderResult>();

        public RotationCellRendererResult(RotationCellMetaData meta, Rect availableBounds)
        {
            CellRenderName = RotationCellMetaData.RotationCell;
            CellRenderResults.Add(new TextRenderResult(meta.BlockName, availableBounds));

            // A null FieldValue adds nothing, so the result holds only the name and Render draws
            // no values.
            if (meta.FieldValue != null)
            foreach(var item in meta.FieldValue)
            {
                CellRenderResults.Add(new TextRenderResult(item, availableBounds));
            }
            Tag = meta.Tag;

        }
    }
}
