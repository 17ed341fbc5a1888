/*
 * Measures a cell's value as one line of themed text when built, and draws it later in the given
 * bounds; the margin, font size and brush key come from the cell's attributes.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Privotec.Table.Core.Rendering.Cell;
using Privotec.UI;

namespace Privotec.Table.Core.Rendering.Engine.Cell
{
    /// <summary>
    /// A text cell measured for drawing: the cell's value as formatted text in its brush and size.
    /// </summary>
    public class TextRenderResult : CellRenderResult
    {
        public TextRenderResult(ICellMetaData meta, Rect availableBounds)
        {
            CellRenderName = CellRenderers.Text;
            Tag = meta.Tag;
            Alignment = meta.HorizontalAlignment;
            meta.Attributes.TryGetValue(CellProperties.Margin, out var margin);
            // Margin and font size accept a boxed double or int; anything else falls back to 0 and
            // 12.
            Margin = margin is double or int ? Convert.ToDouble(margin) : 0;
            meta.Attributes.TryGetValue(CellProperties.FontSize, out var size);
            var fontSize = size is double or int ? Convert.ToDouble(size) : 12;
            // Without a ForegroundKey attribute the TextContentNormal brush is used, and a theme
            // lookup that gives null falls back to gray.
            var brush = Theme.Brushes[meta.GetAttribute<string>(CellProperties.ForegroundKey) ?? BrushKeys.TextContentNormal] ?? Brushes.Gray;
            FormattedText = Theme.Fonts.MakeFormattedText(meta.Value?.ToString(), brush, fontSize);
            FormattedText.MaxLineCount = 1;
            FormattedText.Trimming = TextTrimming.CharacterEllipsis;
            // Width 100 with margin 4 caps the text at 92 before the ellipsis; a width that is
            // zero or less, or infinite, leaves the text uncapped.
            var width = availableBounds.Width - 2 * Margin;
            if (width > 0 && !double.IsInfinity(width))
            {
                FormattedText.MaxTextWidth = width;
            }
        }

        public HorizontalAlignment Alignment { get; }

        public double Margin { get; }

        /// <summary>
        /// Draws the text in the bounds by its alignment, centred vertically.
        /// </summary>
        public void Draw(DrawingContext dc, Rect bounds)
        {
            var width = FormattedText.Width;
            // Right alignment with margin 4, width 50 and bounds.Right 200 gives x 146; Center
            // ignores the margin.
            var x = Alignment switch
            {
                HorizontalAlignment.Right => bounds.Right - Margin - width,
                HorizontalAlignment.Center => bounds.X + (bounds.Width - width) / 2,
                _ => bounds.X + Margin,
            };
            dc.DrawText(FormattedText, new Point(x, bounds.Y + (bounds.Height - FormattedText.Height) / 2));
        }
    }
}
