/*
 * Draws the ComparisonTableViewModel taken from DataContext. Attach moves the CellsChanged handler
 * from the old model to the new one. Each change queues a redraw through the Dispatcher, so a
 * change raised off the UI thread is still drawn on it. Scroll clamps the first row and passes the
 * model the rows on screen so that it can request them; the initial attach, size changes and the
 * mouse wheel all go through Scroll. OnRender fills the background and paints each visible cell
 * into a 28-unit row, with the columns sharing the width equally.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Privotec.Table.Core.Rendering.Engine.Cell;
using Privotec.UI;

namespace Privotec.Table.ComparisonTable
{
    /// <summary>
    /// The view of a ComparisonTableViewModel (its DataContext): rows of equal-width cells, each
    /// drawn by the renderer of its cell type over the flash brush of a cell that just changed;
    /// the wheel scrolls the rows.
    /// </summary>
    public class ComparisonTable : FrameworkElement
    {
        private const double RowHeight = 28;
        private ComparisonTableViewModel _table;

        public ComparisonTable()
        {
            // Clipping keeps a partly shown last row from painting outside the control.
            ClipToBounds = true;
            DataContextChanged += (_, _) => Attach(DataContext as ComparisonTableViewModel);
        }

        private void Attach(ComparisonTableViewModel table)
        {
            if (_table != null)
            {
                _table.CellsChanged -= OnCellsChanged;
            }
            _table = table;
            if (_table != null)
            {
                _table.CellsChanged += OnCellsChanged;
            }
            // Scroll(0) returns to the top and sends the new model its rows on screen.
            Scroll(0);
        }

        private void OnCellsChanged()
        {
            Dispatcher.BeginInvoke(new Action(InvalidateVisual));
        }

        private void Scroll(int firstRow)
        {
            // Ceiling counts a partly visible row as a row, so a height of 100 gives 4 rows (100 /
            // 28 = 3.57, rounded up).
            var count = (int)Math.Ceiling(ActualHeight / RowHeight);
            // With 10 rows and 4 on screen, a request for row 8 becomes 6 so the last page stays
            // full. When there are fewer rows than fit, Min goes negative and Max brings it back
            // to 0.
            var first = Math.Max(0, Math.Min(firstRow, (_table?.RowCount ?? 0) - count));
            // The refresh task is not awaited; new cell data arrives later through CellsChanged.
            _ = _table?.SetVisibleRows(first, count);
            InvalidateVisual();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Keeps the current first row but clamps it again for the new height.
            Scroll(_table?.FirstVisibleRow ?? 0);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            // Only the sign of Delta is used, so each wheel notch moves one row; a positive delta
            // moves up.
            Scroll((_table?.FirstVisibleRow ?? 0) - Math.Sign(e.Delta));
            // Marking the event handled keeps enclosing controls from scrolling as well.
            e.Handled = true;
        }

        protected override void OnRender(DrawingContext dc)
        {
            // Falls back to transparent when the theme lookup gives null.
            dc.DrawRectangle(Theme.Brushes[BrushKeys.BackgroundContent] ?? Brushes.Transparent, null, new Rect(RenderSize));
            if (_table == null || _table.ColumnCount == 0)
            {
                return;
            }
            // For example, 600 units of width with 4 columns gives 150 per cell.
            var width = ActualWidth / _table.ColumnCount;
            // The loop stops at the last row or at the first row that would start below the bottom
            // edge.
            for (var row = _table.FirstVisibleRow; row < _table.RowCount && (row - _table.FirstVisibleRow) * RowHeight < ActualHeight; row++)
            {
                for (var column = 0; column < _table.ColumnCount; column++)
                {
                    var cell = _table.GetCell(row, column);
                    var bounds = new Rect(column * width, (row - _table.FirstVisibleRow) * RowHeight, width, RowHeight);
                    // The flash is painted first so the cell's text lies on top of it.
                    if (!string.IsNullOrEmpty(cell?.AnimationBrushKey))
                    {
                        dc.DrawRectangle(Theme.Brushes[cell.AnimationBrushKey], null, bounds);
                    }
                    if (cell != null)
                    {
                        CellRenderers.Draw(dc, cell.GetMetaData(), bounds);
                    }
                }
            }
        }
    }
}
