/*
 * Renders a cell as text: PreRender builds a TextRenderResult and saves it on the metadata, and
 * Render draws it.
 */
using System.Windows;
using System.Windows.Media;

namespace Privotec.Table.Core.Rendering.Engine.Cell
{
    /// <summary>
    /// Draws a cell's value as one line of text.
    /// </summary>
    public class TextCellRenderer : ICellRenderer
    {
        public bool CanRender(ICellMetaData meta)
        {
            // Accepts any metadata, so CellRenderers.Get returns this renderer for every cell
            // whose type is Text.
            return true;
        }

        public CellRenderResult PreRender(ICellMetaData meta, RenderContext ctx)
        {
            var result = new TextRenderResult(meta, ctx.AvailableBounds);
            meta.RenderResult = result;
            return result;
        }

        public void Render(DrawingContext dc, CellRenderResult preResult, Rect bounds)
        {
            (preResult as TextRenderResult)?.Draw(dc, bounds);
        }
    }
}
