/*
 * Serves the rows of a list of T to a table through ITableDataSource. The readable, non-indexed
 * public properties of T are found once per T by reflection. Columns come from those properties
 * that lack DataOnly, while every row built by GetData carries a cell for every property. The list
 * is only ever replaced as a whole, by SetItems or SetSort, and is always stored in the current
 * sort. Both raise DataChanged after the lock is released, with start index 0 and the new count. A
 * lock guards the list, so readers on other threads see either the old list or the new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Privotec.Table.Core.Table.DataBase.Cells;
using Privotec.Table.Core.Table.Sorting;
using Privotec.Table.Core.ViewModels.Data;

namespace Privotec.Table.Core.DataSources
{
    /// <summary>
    /// A table source over a list of row models: a column per public property that is not
    /// [DataOnly] (header from its DisplayName), and a cell value per property, [DataOnly] ones
    /// included, so rules can read them. Sorting orders the list by a property, missing values
    /// (null, NaN) last.
    /// </summary>
    public class ModelTableDataSource<T> : ITableDataSource
    {
        /// <summary>
        /// Static, so it is built once per closed type T; indexers are left out because GetValue
        /// would need index arguments for them.
        /// </summary>
        private static readonly PropertyInfo[] Properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToArray();

        private readonly object _lock = new object();
        private List<T> _items = new List<T>();
        private (string ColumnId, SortDirection Direction) _sort = (null, SortDirection.None);

        public event EventHandler<DataChangedEventArgs> DataChanged;

        public int GetTotalCount()
        {
            lock (_lock)
            {
                return _items.Count;
            }
        }

        public IEnumerable<ColumnDescriptor> GetColumnDescriptors()
        {
            // The header falls back to the property name when there is no DisplayName.
            return Properties.Where(p => p.GetCustomAttribute<DataOnlyAttribute>() == null).Select(p => new ColumnDescriptor
            {
                ColumnId = p.Name,
                DisplayName = p.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? p.Name,
                DataType = p.PropertyType,
            }).ToList();
        }

        public IEnumerable<RowData> GetData(int startIndex, int count)
        {
            lock (_lock)
            {
                // Index is the absolute position, so GetData(20, 10) gives rows 20 to 29. A range
                // past the end just yields fewer rows. ToList runs inside the lock so the rows are
                // built from one consistent list.
                return _items.Skip(startIndex).Take(count).Select((item, i) => ToRow(item, startIndex + i)).ToList();
            }
        }

        public void SetSort(string columnId, SortDirection direction)
        {
            lock (_lock)
            {
                _sort = (columnId, direction);
                // Re-sorts the stored list right away; Update lets the table stay where it is.
                _items = Sorted(_items);
            }
            Raise(DataChangeType.Update);
        }

        public (string ColumnId, SortDirection Direction) GetCurrentSort()
        {
            return _sort;
        }

        /// <summary>
        /// The rows now, in the current sort.
        /// </summary>
        public IReadOnlyList<T> Items
        {
            get
            {
                lock (_lock)
                {
                    // Returns a copy, so a caller can neither change the stored list nor see it
                    // change under them.
                    return _items.ToList();
                }
            }
        }

        /// <summary>
        /// Replaces the rows (null: none) and shows them in the current sort; without reset the
        /// table keeps its scroll and selected row.
        /// </summary>
        public void SetItems(IEnumerable<T> items, bool reset = true)
        {
            lock (_lock)
            {
                // Copied before sorting because Sorted hands the same list back when there is no
                // sort, and a caller's later changes to its own list must not reach the table.
                _items = Sorted((items ?? Enumerable.Empty<T>()).ToList());
            }
            Raise(reset ? DataChangeType.Reset : DataChangeType.Update);
        }

        private List<T> Sorted(List<T> items)
        {
            // An unknown column id, or SortDirection.None, leaves the order as it is, for example
            // after SetSort(null, None).
            var property = Properties.FirstOrDefault(p => p.Name == _sort.ColumnId);
            if (property == null || _sort.Direction == SortDirection.None)
            {
                return items;
            }
            // Missing values are split off so they go last in both directions: descending over 3,
            // null, 7, NaN gives 7, 3, null, NaN.
            var known = items.Where(i => !IsMissing(property.GetValue(i))).ToList();
            var missing = items.Where(i => IsMissing(property.GetValue(i)));
            // Comparer.Default compares through IComparable, so the values in one column must be
            // mutually comparable. OrderBy is stable, so equal values keep their current order.
            var ordered = _sort.Direction == SortDirection.Ascending
                ? known.OrderBy(i => property.GetValue(i), Comparer<object>.Create(Comparer.Default.Compare))
                : known.OrderByDescending(i => property.GetValue(i), Comparer<object>.Create(Comparer.Default.Compare));
            return ordered.Concat(missing).ToList();
        }

        private static bool IsMissing(object value)
        {
            // Only null and double NaN count as missing.
            return value == null || value is double number && double.IsNaN(number);
        }

        private static RowData ToRow(T item, int index)
        {
            var row = new RowData { Index = index, SourceObject = item };
            foreach (var property in Properties)
            {
                // Cells are keyed by property name, the same string used as ColumnId.
                row.SetCellValue(property.Name, property.GetValue(item));
            }
            return row;
        }

        private void Raise(DataChangeType type)
        {
            // Raised after the lock is left, so a handler on another thread that reads rows back
            // is not held up by it.
            DataChanged?.Invoke(this, new DataChangedEventArgs(type, 0, GetTotalCount()));
        }
    }
}
