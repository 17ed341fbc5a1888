/*
 * Draws a FlexiTableViewModel's TableViewModel directly in OnRender and turns mouse input into
 * calls on that TableViewModel. Attaching to a new DataContext moves the RowsChanged subscription
 * and asks the table for the rows that fit the current height. The table holds the visible range,
 * the selection and the sort; the control keeps only the sideways scroll offset. Layout turns that
 * offset and the frozen count into column positions, and both HitTest and OnRender use it, so a
 * click lands on the cell drawn there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Privotec.Context;
using Privotec.Core;
using Privotec.Table;
using Privotec.Table.Core.ContentProviders;
using Privotec.Table.Core.Rendering.Engine.Cell;
using Privotec.Table.Core.Table.Sorting;
using Privotec.Table.Core.ViewModels;
using Privotec.UI;

namespace PrefabComponent.ComplexPrefab.FlexiTable
{
    /// <summary>
    /// The view of a FlexiTableViewModel (its DataContext): a header, the rows on screen drawn
    /// by the columns' content providers and the cell renderers, frozen columns, wheel scrolling,
    /// header click to sort, click to select, double-click, and the favourite/block context menu.
    /// </summary>
    public class FlexiTable : FrameworkElement
    {
        /// <summary>
        /// Every row is this fixed height, because UpdateVisibleRows and HitTest both divide by it.
        /// </summary>
        private const double RowHeight = 28;
        private const double HeaderHeight = 28;
        /// <summary>
        /// Used for any column without a content provider of its own, and shared by all instances.
        /// </summary>
        private static readonly TextContentProvider DefaultProvider = new TextContentProvider();
        private TableViewModel _table;
        /// <summary>
        /// Subtracted from the left edge of every non-frozen column. Only Shift+wheel changes it,
        /// and Attach does not reset it.
        /// </summary>
        private double _horizontalOffset;

        public FlexiTable()
        {
            ClipToBounds = true;
            Focusable = true;
            // A DataContext that is not a FlexiTableViewModel leaves _table null, so input does
            // nothing and only the background is drawn.
            DataContextChanged += (_, _) => Attach(DataContext as FlexiTableViewModel);
        }

        private FlexiTableViewModel ViewModel => DataContext as FlexiTableViewModel;

        private void Attach(FlexiTableViewModel viewModel)
        {
            // Unsubscribes from the previous table first, so a replaced view model no longer
            // queues redraws of this control.
            if (_table != null)
            {
                _table.RowsChanged -= OnRowsChanged;
            }
            _table = viewModel?.TableViewModel;
            if (_table != null)
            {
                _table.RowsChanged += OnRowsChanged;
            }
            // A newly attached table starts at row 0, with as many rows as fit the current height.
            UpdateVisibleRows(0);
        }

        private void OnRowsChanged()
        {
            // Goes through the Dispatcher, so InvalidateVisual runs on the control's thread
            // whichever thread raises RowsChanged.
            Dispatcher.BeginInvoke(new Action(InvalidateVisual));
        }

        private void UpdateVisibleRows(int firstRow)
        {
            // Rounds up so a partly shown last row is fetched: a height of 100 gives (100 - 28) /
            // 28 = 2.57, so 3 rows. Max(0, …) turns the negative count of a height below the
            // header (such as 0 before layout) into 0.
            _table?.SetVisibleRows(firstRow, (int)Math.Max(0, Math.Ceiling((ActualHeight - HeaderHeight) / RowHeight)));
            InvalidateVisual();
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // Keeps the first visible row and only changes how many rows are requested.
            UpdateVisibleRows(_table?.FirstVisibleRowIndex ?? 0);
        }

        /// <summary>
        /// Each column with its left edge: frozen columns from the left, the others after them
        /// moved by the sideways scroll.
        /// </summary>
        private List<(ColumnViewModel Column, double X, double Width)> Layout()
        {
            var layout = new List<(ColumnViewModel, double, double)>();
            var frozen = ViewModel?.FrozenColumnCount ?? 0;
            double x = 0;
            var columns = _table?.Columns ?? new List<ColumnViewModel>();
            for (var i = 0; i < columns.Count; i++)
            {
                // The drawn width is capped by MaxWidth: Width 120 with MaxWidth 80 takes 80, and
                // the next column starts 80 further on.
                var width = Math.Min(columns[i].Width, columns[i].MaxWidth);
                // x grows for frozen and scrolled columns alike, so scrolled columns start after
                // the frozen ones. With one frozen column, widths 50 and 100, and offset 30, the
                // second column starts at 20 and slides under the first.
                layout.Add((columns[i], i < frozen ? x : x - _horizontalOffset, width));
                x += width;
            }
            return layout;
        }

        private (int Row, int Column) HitTest(Point point)
        {
            // Frozen columns lead the layout, so where they cover scrolled columns they are found first.
            var column = Layout().FindIndex(c => point.X >= c.X && point.X < c.X + c.Width);
            // Gives the absolute row index, or -1 on the header: with FirstVisibleRowIndex 10 and
            // Y 70, (70 - 28) / 28 = 1.5 truncates to 1, giving row 11. Callers check _table for
            // null before calling.
            var row = point.Y < HeaderHeight ? -1 : _table.FirstVisibleRowIndex + (int)((point.Y - HeaderHeight) / RowHeight);
            return (row, column);
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            if (_table == null)
            {
                return;
            }
            if (Keyboard.Modifiers == ModifierKeys.Shift)
            {
                // The width of the columns beyond the control; the offset is clamped to between 0
                // and this. With columns 900 wide in a 600-wide control, the offset stops at 300.
                var scrollable = Layout().Sum(c => c.Width) - ActualWidth;
                // A wheel-down notch has a negative Delta (-120), so it adds 60 to the offset and
                // moves the columns left.
                _horizontalOffset = Math.Max(0, Math.Min(Math.Max(0, scrollable), _horizontalOffset - e.Delta / 2.0));
                InvalidateVisual();
            }
            else
            {
                // Each notch moves three rows, and wheel-down (negative Delta) moves toward later
                // rows.
                UpdateVisibleRows(_table.FirstVisibleRowIndex - Math.Sign(e.Delta) * 3);
            }
            // Marks the wheel event handled so it does not bubble to parent elements.
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (_table == null)
            {
                return;
            }
            Focus();
            var (row, column) = HitTest(e.GetPosition(this));
            if (row < 0)
            {
                // A header click sorts by that column, and a click right of the last column
                // (column -1) does nothing.
                if (column >= 0)
                {
                    _table.Sort(_table.Columns[column].ColumnId);
                }
                return;
            }
            _table.Select(row);
            // The first press of a double-click selects the row; the second press selects it again
            // and then reports the double-click.
            if (e.ClickCount == 2)
            {
                _table.DoubleClick(row);
            }
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            // With no table, (-1, -1) makes the check below return before _table is used.
            var (row, column) = _table == null ? (-1, -1) : HitTest(e.GetPosition(this));
            // Clicks in the empty area below the last data row are dropped by the TotalCount
            // check.
            if (row < 0 || row >= _table.TotalCount || ViewModel?.ShowContextMenu != true)
            {
                return;
            }
            _table.Select(row);
            // The security comes from whoever handles GetRowSecurity; with no handler it is null
            // and no menu opens.
            var security = ViewModel.GetSecurity(row, column);
            if (Security.IsNullOrBad(security))
            {
                return;
            }
            var menu = BuildContextMenu(security);
            // The menu can end up empty when both options are off or their host services are
            // missing, and an empty menu is not shown.
            if (menu.Items.Count > 0)
            {
                menu.PlacementTarget = this;
                menu.IsOpen = true;
                e.Handled = true;
            }
        }

        private ContextMenu BuildContextMenu(Security security)
        {
            var menu = new ContextMenu();
            var context = TableServiceProvider.Instance.PrivotecContext;
            var selfStock = context?.GetInterface<ISelfStockManager>();
            if (ViewModel.ShowAddRemoveFavouriateMenu && selfStock != null)
            {
                // Membership is read when the menu is built, so Click removes or adds according to
                // that state.
                var isSelf = selfStock.Contains(security);
                var item = new MenuItem { Header = isSelf ? "删除自选" : "加入自选" };
                item.Click += (_, _) =>
                {
                    if (isSelf)
                    {
                        selfStock.RemoveSecurity(security);
                    }
                    else
                    {
                        selfStock.AddSecurity(security, false);
                    }
                };
                menu.Items.Add(item);
            }
            // The blocks are read each time a menu is built, and each block becomes one submenu
            // item.
            var blocks = ViewModel.ShowAddToBlockMenu ? context?.GetInterface<ISelfBlockManager>()?.GetBlocks() : null;
            if (blocks?.Count > 0)
            {
                var addToBlock = new MenuItem { Header = "加入板块" };
                foreach (var block in blocks)
                {
                    var item = new MenuItem { Header = block.BlockName };
                    item.Click += (_, _) => block.AddSecurity(security);
                    addToBlock.Items.Add(item);
                }
                menu.Items.Add(addToBlock);
            }
            return menu;
        }

        protected override void OnRender(DrawingContext dc)
        {
            // The background fills the whole render size, even when nothing is attached.
            dc.DrawRectangle(Brush(BrushKeys.BackgroundContent, Brushes.Transparent), null, new Rect(RenderSize));
            if (_table == null)
            {
                return;
            }
            var layout = Layout();
            var frozen = ViewModel?.FrozenColumnCount ?? 0;
            var line = new Pen(Brush(BrushKeys.BorderSeparator, Brushes.LightGray), 1);
            var rows = _table.GetVisibleRows();
            // SelectedRows holds absolute row indexes, so each row's Index is compared with them.
            var selected = _table.SelectedRows;
            // Scrolled columns first, frozen columns over them.
            foreach (var c in layout.Skip(frozen).Concat(layout.Take(frozen)))
            {
                DrawHeader(dc, c.Column, new Rect(c.X, 0, c.Width, HeaderHeight));
                for (var r = 0; r < rows.Count; r++)
                {
                    var rect = new Rect(c.X, HeaderHeight + r * RowHeight, c.Width, RowHeight);
                    var background = selected.Contains(rows[r].Index) ? Brush(BrushKeys.L2, Brushes.LightSteelBlue) : Brush(BrushKeys.BackgroundContent, Brushes.Transparent);
                    dc.DrawRectangle(background, null, rect);
                    DrawCell(dc, _table.GetCellData(rows[r], c.Column), c.Column, rows[r], rect);
                }
            }
            // Drawn last, so the header separator stays above all cells.
            dc.DrawLine(line, new Point(0, HeaderHeight), new Point(ActualWidth, HeaderHeight));
        }

        private void DrawHeader(DrawingContext dc, ColumnViewModel column, Rect rect)
        {
            var (sortColumn, direction) = _table.CurrentSort;
            // An arrow is shown only on the current sort column, and a direction that is neither
            // ascending nor descending shows none.
            var arrow = sortColumn == column.ColumnId ? direction == SortDirection.Ascending ? "▲" : direction == SortDirection.Descending ? "▼" : "" : "";
            dc.DrawRectangle(Brush(BrushKeys.BackgroundContainerDefault, Brushes.Transparent), null, rect);
            // Alignment is stored as an int, and only Left aligns left; Center, Right and Justify
            // all draw right-aligned.
            var meta = new CellMetaData(CellRenderers.Text) { Value = column.Header + arrow, HorizontalAlignment = column.Alignment == (int)TextAlignment.Left ? HorizontalAlignment.Left : HorizontalAlignment.Right };
            meta.AddAttribute(Privotec.Table.Core.Rendering.Cell.CellProperties.ForegroundKey, BrushKeys.TextTitle);
            meta.AddAttribute(Privotec.Table.Core.Rendering.Cell.CellProperties.Margin, column.CellTextMargin);
            CellRenderers.Draw(dc, meta, rect);
        }

        private static void DrawCell(DrawingContext dc, Privotec.Table.Core.ViewModels.Data.CellData cell, ColumnViewModel column, Privotec.Table.Core.ViewModels.Data.RowData row, Rect rect)
        {
            // The provider turns the cell's data into the metadata that CellRenderers draws.
            CellRenderers.Draw(dc, (column.ContentProvider ?? DefaultProvider).GetCellContent(cell, column, row), rect);
        }

        private static Brush Brush(string key, Brush fallback)
        {
            // A key the theme does not supply falls back to the given brush.
            return Theme.Brushes[key] ?? fallback;
        }
    }
}
