using System;
using System.Windows;
using Privotec.Core;
using Privotec.Table.Core.DataSources;
using Privotec.Table.Core.Events;
using Privotec.Table.Core.Table.DataBase.Conditions;
using Privotec.Table.Core.ViewModels;

namespace PrefabComponent.ComplexPrefab.FlexiTable
{
    /// <summary>
    /// A table's view model: the data source, column settings and rules, frozen columns, the
    /// context-menu choices, and the selection, double-click and visible-rows events of its
    /// TableViewModel. The FlexiTable control draws it.
    /// </summary>
    public class FlexiTableViewModel
    {
        public TableViewModel TableViewModel { get; } = new TableViewModel();

        public bool ShowContextMenu { get; init; }

        public bool ShowAddRemoveFavouriateMenu { get; init; }

        public bool ShowAddToBlockMenu { get; init; }

        public bool AutoSelectFirstRow
        {
            get => TableViewModel.AutoSelectFirstRow;
            init => TableViewModel.AutoSelectFirstRow = value;
        }

        /// <summary>
        /// Columns from the left (the row-number column included) that stay in place when the
        /// table scrolls sideways.
        /// </summary>
        public int FrozenColumnCount { get; set; }

        public double RowNumberColumnWidth
        {
            get => TableViewModel.GetColumn(TableViewModel.RowNumberColumnId).Width;
            set => TableViewModel.GetColumn(TableViewModel.RowNumberColumnId).Width = value;
        }

        public int FirstVisibleRowIndex => TableViewModel.FirstVisibleRowIndex;

        public int VisibleRowCount => TableViewModel.VisibleRowCount;

        public event EventHandler<TableSelectionChangedEventArgs> SelectionChanged
        {
            add => TableViewModel.SelectionChanged += value;
            remove => TableViewModel.SelectionChanged -= value;
        }

        public event EventHandler<VisibleRowsChangedEventArgs> VisibleRowsChanged
        {
            add => TableViewModel.VisibleRowsChanged += value;
            remove => TableViewModel.VisibleRowsChanged -= value;
        }

        public event EventHandler<CellDoubleClickEventArgs> CellDoubleClicked
        {
            add => TableViewModel.CellDoubleClicked += value;
            remove => TableViewModel.CellDoubleClicked -= value;
        }

        /// <summary>
        /// Asked for the security of a row and column (for the context menu).
        /// </summary>
        public event Func<int, int, Security> GetRowSecurity;

        public Security GetSecurity(int row, int column)
        {
            return GetRowSecurity?.Invoke(row, column);
        }

        /// <summary>
        /// Shows a data source; with resetColumns the settings and rules of earlier columns go.
        /// </summary>
        public void SetTableData(ITableDataSource dataSource, bool resetColumns)
        {
            var rowNumberWidth = RowNumberColumnWidth;
            TableViewModel.SetDataSource(dataSource, resetColumns);
            RowNumberColumnWidth = rowNumberWidth;
        }

        /// <summary>
        /// Adds a rule to a column; rules apply in the order they are added.
        /// </summary>
        public void AddCondition(IConditionRule rule, string columnId)
        {
            TableViewModel.GetColumn(columnId).Rules.Add(rule);
        }

        public void SetTableColumnWidth(string columnId, double width)
        {
            TableViewModel.GetColumn(columnId).Width = width;
        }

        public void SetTableColumnMaxWidth(string columnId, double maxWidth)
        {
            TableViewModel.GetColumn(columnId).MaxWidth = maxWidth;
        }

        public void SetTableColumnSortable(string columnId, bool sortable)
        {
            TableViewModel.GetColumn(columnId).IsSortable = sortable;
        }

        public void SetTableColumnAlign(string columnId, TextAlignment alignment)
        {
            TableViewModel.GetColumn(columnId).Alignment = (int)alignment;
        }
    }
}
