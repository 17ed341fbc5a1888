using System;
using System.Collections.Generic;
using System.Linq;
using Privotec.Table.Core.DataSources;
using Privotec.Table.Core.Events;
using Privotec.Table.Core.Table.Sorting;
using Privotec.Table.Core.ViewModels.Data;

namespace Privotec.Table.Core.ViewModels
{
    /// <summary>
    /// The table without its view: columns from a data source, the visible window of rows,
    /// sorting by column, selection and double-click, and the events the panels handle.
    /// </summary>
    public class TableViewModel
    {
        /// <summary>
        /// Id of the row-number column that precedes the data source's columns.
        /// </summary>
        public const string RowNumberColumnId = "#";

        private readonly Dictionary<string, ColumnViewModel> _columns = new Dictionary<string, ColumnViewModel>();
        private List<int> _selectedRows = new List<int>();

        public ITableDataSource DataSource { get; private set; }

        public IReadOnlyList<ColumnViewModel> Columns { get; private set; } = new List<ColumnViewModel>();

        public int TotalCount { get; private set; }

        public int FirstVisibleRowIndex { get; private set; }

        public int VisibleRowCount { get; private set; }

        public IReadOnlyList<int> SelectedRows => _selectedRows;

        public bool AutoSelectFirstRow { get; set; }

        public event EventHandler<TableSelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<VisibleRowsChangedEventArgs> VisibleRowsChanged;

        public event EventHandler<CellDoubleClickEventArgs> CellDoubleClicked;

        /// <summary>
        /// Raised when rows or columns must be drawn again.
        /// </summary>
        public event Action RowsChanged;

        /// <summary>
        /// Shows a data source: columns are the row-number column and the source's columns.
        /// With resetColumns the settings and rules of earlier columns are dropped.
        /// </summary>
        public void SetDataSource(ITableDataSource source, bool resetColumns)
        {
            if (DataSource != null)
            {
                DataSource.DataChanged -= OnDataChanged;
            }
            if (resetColumns)
            {
                _columns.Clear();
            }
            DataSource = source;
            var ids = new List<ColumnViewModel> { GetColumn(RowNumberColumnId) };
            foreach (var descriptor in source?.GetColumnDescriptors() ?? Enumerable.Empty<ColumnDescriptor>())
            {
                var column = GetColumn(descriptor.ColumnId);
                column.Header = descriptor.DisplayName;
                ids.Add(column);
            }
            Columns = ids;
            if (source != null)
            {
                source.DataChanged += OnDataChanged;
            }
            Reset();
        }

        /// <summary>
        /// The column of an id; a column that the source does not list yet is kept, so settings
        /// made before the data is set apply once it is.
        /// </summary>
        public ColumnViewModel GetColumn(string columnId)
        {
            if (!_columns.TryGetValue(columnId, out var column))
            {
                column = new ColumnViewModel(columnId, columnId);
                _columns[columnId] = column;
            }
            return column;
        }

        /// <summary>
        /// The sort of the data source, read from its GetCurrentSort (the sources name the tuple's
        /// elements each their own way, so it is not part of ITableDataSource).
        /// </summary>
        public (string ColumnId, SortDirection Direction) CurrentSort
        {
            get
            {
                var sort = DataSource?.GetType().GetMethod("GetCurrentSort", Type.EmptyTypes)?.Invoke(DataSource, null);
                return sort is ValueTuple<string, SortDirection> current ? current : (null, SortDirection.None);
            }
        }

        /// <summary>
        /// Sorts by a column: a new column starts descending, the sorted column flips direction.
        /// Columns that are not sortable are left alone.
        /// </summary>
        public void Sort(string columnId)
        {
            if (DataSource == null || !GetColumn(columnId).IsSortable)
            {
                return;
            }
            var (current, direction) = CurrentSort;
            var next = current == columnId && direction == SortDirection.Descending ? SortDirection.Ascending : SortDirection.Descending;
            DataSource.SetSort(columnId, next);
            RowsChanged?.Invoke();
        }

        /// <summary>
        /// Sets the rows on screen; a change raises VisibleRowsChanged.
        /// </summary>
        public void SetVisibleRows(int firstRow, int rowCount)
        {
            firstRow = Math.Max(0, Math.Min(firstRow, TotalCount - rowCount));
            rowCount = Math.Max(0, rowCount);
            if (firstRow == FirstVisibleRowIndex && rowCount == VisibleRowCount)
            {
                return;
            }
            FirstVisibleRowIndex = firstRow;
            VisibleRowCount = rowCount;
            VisibleRowsChanged?.Invoke(this, new VisibleRowsChangedEventArgs(firstRow, rowCount));
            RowsChanged?.Invoke();
        }

        /// <summary>
        /// The rows on screen, as the data source gives them.
        /// </summary>
        public IReadOnlyList<RowData> GetVisibleRows()
        {
            if (DataSource == null || VisibleRowCount == 0 || TotalCount == 0)
            {
                return new List<RowData>();
            }
            var count = Math.Min(VisibleRowCount, TotalCount - FirstVisibleRowIndex);
            return DataSource.GetData(FirstVisibleRowIndex, count).Where(row => row != null).ToList();
        }

        /// <summary>
        /// A cell of a row as the column shows it: the value, then the column's rules in the order
        /// they were added give its text and brush key.
        /// </summary>
        public CellData GetCellData(RowData row, ColumnViewModel column)
        {
            var value = column.ColumnId == RowNumberColumnId ? row.Index + 1 : row.GetCellValue(column.ColumnId);
            var cell = new CellData { Value = value, Text = FormatValue(value) };
            foreach (var rule in column.Rules)
            {
                rule.Apply(cell, row);
            }
            return cell;
        }

        public void Select(int row)
        {
            if (row < 0 || row >= TotalCount)
            {
                return;
            }
            _selectedRows = new List<int> { row };
            SelectionChanged?.Invoke(this, new TableSelectionChangedEventArgs(row));
            RowsChanged?.Invoke();
        }

        public void DoubleClick(int row)
        {
            if (row >= 0 && row < TotalCount)
            {
                CellDoubleClicked?.Invoke(this, new CellDoubleClickEventArgs(row));
            }
        }

        private void OnDataChanged(object sender, DataChangedEventArgs e)
        {
            if (e.ChangeType == DataChangeType.Reset)
            {
                Reset();
                return;
            }
            TotalCount = DataSource?.GetTotalCount() ?? 0;
            RowsChanged?.Invoke();
        }

        /// <summary>
        /// New rows: back to the top, the selection cleared, and the first row selected when the
        /// table selects it by itself.
        /// </summary>
        private void Reset()
        {
            TotalCount = DataSource?.GetTotalCount() ?? 0;
            _selectedRows = new List<int>();
            var first = FirstVisibleRowIndex;
            FirstVisibleRowIndex = 0;
            if (first != 0)
            {
                VisibleRowsChanged?.Invoke(this, new VisibleRowsChangedEventArgs(0, VisibleRowCount));
            }
            RowsChanged?.Invoke();
            if (AutoSelectFirstRow && TotalCount > 0)
            {
                Select(0);
            }
        }

        private static string FormatValue(object value)
        {
            return value switch
            {
                null => string.Empty,
                double number => double.IsNaN(number) ? "--" : number.ToString("0.##"),
                _ => value.ToString(),
            };
        }
    }
}
