/*
 * Keeps the bonus-ranking rows behind a lock and gives the table its columns and pages of rows.
 * SetRows and SetSort both rebuild the list through Sorted, which puts the rows in order and
 * renumbers every row's Index. Each then raises DataChanged over the full count, outside the lock.
 * The sort chosen by SetSort is kept, so rows set later come back in that same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Privotec.Table.Core.DataSources;
using Privotec.Table.Core.Table.Sorting;
using Privotec.Table.Core.ViewModels.Data;

namespace PrefabComponent.Business
{
    /// <summary>
    /// The rows of the bonus ranking: one column per BonusRankingTableConfig definition, rows set
    /// as a whole; sorting orders them by a column's value, missing values ("--", NaN) last.
    /// </summary>
    public class BonusRankingDataSource : ITableDataSource
    {
        private readonly object _lock = new object();
        private List<RowData> _rows = new List<RowData>();
        /// <summary>
        /// Starts with no column and None, so rows keep the order they were given until SetSort
        /// picks a column.
        /// </summary>
        private (string ColumnId, SortDirection Direction) _sort = (null, SortDirection.None);

        public event EventHandler<DataChangedEventArgs> DataChanged;

        public int GetTotalCount()
        {
            lock (_lock)
            {
                return _rows.Count;
            }
        }

        public IEnumerable<ColumnDescriptor> GetColumnDescriptors()
        {
            return BonusRankingTableConfig.GetColumnDefinitions()
                .Select(d => new ColumnDescriptor { ColumnId = d.ColumnId, DisplayName = d.HeaderText, DataType = typeof(object) }).ToList();
        }

        public IEnumerable<RowData> GetData(int startIndex, int count)
        {
            lock (_lock)
            {
                return _rows.Skip(startIndex).Take(count).ToList();
            }
        }

        public void SetSort(string columnId, SortDirection direction)
        {
            lock (_lock)
            {
                _sort = (columnId, direction);
                _rows = Sorted(_rows);
            }
            // Raised after the lock is released. GetTotalCount takes the lock again for the count,
            // and Update lets the table keep its scroll.
            DataChanged?.Invoke(this, new DataChangedEventArgs(DataChangeType.Update, 0, GetTotalCount()));
        }

        /// <summary>
        /// Replaces the rows and shows them in the current sort; without reset the table keeps its
        /// scroll and selected row.
        /// </summary>
        public void SetRows(IEnumerable<RowData> rows, bool reset)
        {
            lock (_lock)
            {
                // A null sequence gives an empty list, so the table shows no rows rather than
                // failing.
                _rows = Sorted(rows?.ToList() ?? new List<RowData>());
            }
            DataChanged?.Invoke(this, new DataChangedEventArgs(reset ? DataChangeType.Reset : DataChangeType.Update, 0, GetTotalCount()));
        }

        private List<RowData> Sorted(List<RowData> rows)
        {
            if (_sort.ColumnId == null || _sort.Direction == SortDirection.None)
            {
                return Indexed(rows);
            }
            // Rows whose value is null, "--" or NaN are left out of the ordering and appended
            // after it in their given order, so they stay last in either direction. For example,
            // 3, "--", 1 ascending gives 1, 3, "--", and descending gives 3, 1, "--".
            var known = rows.Where(r => !IsMissing(r.GetCellValue(_sort.ColumnId))).ToList();
            // Wraps the non-generic Comparer.Default, which compares the boxed cell values through
            // their own IComparable ordering.
            var comparer = Comparer<object>.Create(Comparer.Default.Compare);
            var ordered = _sort.Direction == SortDirection.Ascending
                ? known.OrderBy(r => r.GetCellValue(_sort.ColumnId), comparer)
                : known.OrderByDescending(r => r.GetCellValue(_sort.ColumnId), comparer);
            return Indexed(ordered.Concat(rows.Where(r => IsMissing(r.GetCellValue(_sort.ColumnId)))).ToList());
        }

        private static List<RowData> Indexed(List<RowData> rows)
        {
            for (var i = 0; i < rows.Count; i++)
            {
                // Index follows the list position, so after each sort or reload a row's index
                // matches where it is shown.
                rows[i].Index = i;
            }
            return rows;
        }

        private static bool IsMissing(object value)
        {
            return value == null || value is "--" || value is double number && double.IsNaN(number);
        }
    }
}
