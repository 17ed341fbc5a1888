using System.Windows;
using System.Windows.Media;

namespace Privotec.Table.Core.Rendering.Engine
{
    /// <summary>
    /// Draws cells of one cell type: PreRender measures, Render draws into the cell's bounds.
    /// </summary>
    public interface ICellRenderer
    {
        bool CanRender(ICellMetaData meta);

        CellRenderResult PreRender(ICellMetaData meta, RenderContext ctx);

        void Render(DrawingContext dc, CellRenderResult preResult, Rect bounds);
    }
}
