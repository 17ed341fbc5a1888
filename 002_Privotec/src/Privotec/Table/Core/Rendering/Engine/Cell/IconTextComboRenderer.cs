/*
 * Lays out a combo cell. PreRender prepares each segment through the renderer that the segment's
 * own cell type selects. Render then places the segments side by side, each in a slot as wide as
 * its measured text plus both margins.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Privotec.Table.Core.Rendering.Cell;

namespace Privotec.Table.Core.Rendering.Engine.Cell
{
    /// <summary>
    /// Draws the segments of an IconTextComboMetaData one after the other in a line, from the
    /// left, or from the right when the combo is right-aligned.
    /// </summary>
    public class IconTextComboRenderer : ICellRenderer
    {
        public bool CanRender(ICellMetaData meta)
        {
            return meta is IconTextComboMetaData;
        }

        public CellRenderResult PreRender(ICellMetaData meta, RenderContext ctx)
        {
            // The cast holds only after CanRender has accepted the metadata; any other metadata
            // type throws here.
            var combo = (IconTextComboMetaData)meta;
            var result = new ComboRenderResult { CellRenderName = CellRenderers.IconTextCombo, Tag = meta.Tag, Meta = combo };
            foreach (var segment in combo.CellMetaDatas)
            {
                var renderer = CellRenderers.Get(segment);
                // A segment with no renderer is still added, with a null renderer and result, so
                // Segments stays index-aligned with CellMetaDatas; each segment is measured
                // against the whole cell's bounds.
                result.Segments.Add((renderer, renderer?.PreRender(segment, ctx)));
            }
            meta.RenderResult = result;
            return result;
        }

        public void Render(DrawingContext dc, CellRenderResult preResult, Rect bounds)
        {
            if (preResult is not ComboRenderResult result)
            {
                return;
            }
            var texts = result.Segments.Select(s => s.Result as TextRenderResult).ToList();
            // Only text segments take room: a text width of 30 with margin 4 gives 38, and any
            // other segment gets 0.
            var widths = texts.Select(t => t == null ? 0 : t.FormattedText.Width + 2 * t.Margin).ToList();
            var margin = result.Meta.GetAttribute<double>(CellProperties.Margin);
            // Right-aligned, the row of segments ends at the right edge minus the margin: with
            // Right 200, margin 2 and widths 38 and 20, drawing starts at x 140.
            var x = result.Meta.HorizontalAlignment == HorizontalAlignment.Right ? bounds.Right - margin - widths.Sum() : bounds.X + margin;
            for (var i = 0; i < result.Segments.Count; i++)
            {
                result.Segments[i].Renderer?.Render(dc, result.Segments[i].Result, new Rect(x, bounds.Y, widths[i], bounds.Height));
                // A segment with a null renderer is skipped but still advances x by its width.
                x += widths[i];
            }
        }

        private class ComboRenderResult : CellRenderResult
        {
            public IconTextComboMetaData Meta { get; set; }

            public List<(ICellRenderer Renderer, CellRenderResult Result)> Segments { get; } = new List<(ICellRenderer, CellRenderResult)>();
        }
    }
}
