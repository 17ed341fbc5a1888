using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Privotec.Table.Core.Rendering.Engine.Cell
{
    /// <summary>
    /// The renderers by cell type. Text and IconTextCombo are built in; panels register their own
    /// cell types (e.g. a comparison cell) before the table draws them.
    /// </summary>
    public static class CellRenderers
    {
        public const string Text = "Text";
        public const string IconTextCombo = "IconTextCombo";

        private static readonly Dictionary<string, ICellRenderer> _renderers = new Dictionary<string, ICellRenderer>
        {
            { Text, new TextCellRenderer() },
            { IconTextCombo, new IconTextComboRenderer() },
        };

        public static void Register(string cellType, ICellRenderer renderer)
        {
            _renderers[cellType] = renderer;
        }

        /// <summary>
        /// The renderer of a cell's type that can draw it, or null.
        /// </summary>
        public static ICellRenderer Get(ICellMetaData meta)
        {
            return meta?.CellType != null && _renderers.TryGetValue(meta.CellType, out var renderer) && renderer.CanRender(meta) ? renderer : null;
        }

        /// <summary>
        /// Draws cell content in its bounds (clipped) through the renderer of its cell type.
        /// </summary>
        public static void Draw(DrawingContext dc, ICellMetaData meta, Rect bounds)
        {
            var renderer = Get(meta);
            if (renderer == null)
            {
                return;
            }
            dc.PushClip(new RectangleGeometry(bounds));
            renderer.Render(dc, renderer.PreRender(meta, new RenderContext(bounds)), bounds);
            dc.Pop();
        }
    }
}
