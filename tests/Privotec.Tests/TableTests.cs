/*
 * ValuesSource serves a list of doubles as table rows. Fill raises a Reset change, and SetSort
 * reorders the list and raises an Update change. A FlexiTableViewModel binds to the source through
 * SetTableData and rebuilds from those events. Against it the tests check first-row selection,
 * sort cycling, visible-window changes, and the column rules that turn values into text and colour
 * keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrefabComponent.Business;
using PrefabComponent.Business.PerformanceForcast.Rules;
using PrefabComponent.Business.PerformanceForcast.Utils;
using PrefabComponent.ComplexPrefab.FlexiTable;
using Privotec.Table.Core.DataSources;
using Privotec.Table.Core.Table.Sorting;
using Privotec.Table.Core.ViewModels.Data;
using Privotec.UI;
using Xunit;

namespace Privotec.Tests
{
    /// <summary>
    /// The table rules the panels rest on: rows of a data source, sorting by a column, selection
    /// on new rows, visible rows, and the column rules that format cells.
    /// </summary>
    public class TableTests
    {
        /// <summary>
        /// A data source over fixed values that sorts them by the table's request.
        /// </summary>
        private sealed class ValuesSource : ITableDataSource
        {
            /// <summary>
            /// Replaced as a whole by Fill and by SetSort, never changed in place.
            /// </summary>
            public List<double> Values = new List<double>();
            /// <summary>
            /// Records the last sort the table asked for, starting at None, so a test can tell
            /// whether the table called SetSort.
            /// </summary>
            public (string, SortDirection) Sort = ("Value", SortDirection.None);

            public event EventHandler<DataChangedEventArgs> DataChanged;

            public int GetTotalCount() => Values.Count;

            public IEnumerable<ColumnDescriptor> GetColumnDescriptors() => new[] { new ColumnDescriptor { ColumnId = "Value", DisplayName = "V", DataType = typeof(double) } };

            /// <summary>
            /// Each row's Index counts from startIndex. For example, GetData(7, 3) over ten values
            /// gives rows 7, 8 and 9.
            /// </summary>
            public IEnumerable<RowData> GetData(int startIndex, int count) => Values.Skip(startIndex).Take(count).Select((v, i) =>
            {
                var row = new RowData { Index = startIndex + i };
                row.SetCellValue("Value", v);
                return row;
            }).ToList();

            public void SetSort(string columnId, SortDirection direction)
            {
                Sort = (columnId, direction);
                // Every direction other than Ascending, None included, sorts descending.
                Values = direction == SortDirection.Ascending ? Values.OrderBy(v => v).ToList() : Values.OrderByDescending(v => v).ToList();
                // The Update event covers every row, because any row may have moved.
                DataChanged?.Invoke(this, new DataChangedEventArgs(DataChangeType.Update, 0, Values.Count));
            }

            public (string columnId, SortDirection direction) GetCurrentSort() => Sort;

            public void Fill(params double[] values)
            {
                Values = values.ToList();
                // Counts come from the new values, so listeners learn the new total.
                DataChanged?.Invoke(this, new DataChangedEventArgs(DataChangeType.Reset, 0, values.Length));
            }
        }

        [Fact]
        public void NewRowsGoToTheTopAndSelectTheFirstRow()
        {
            var table = new FlexiTableViewModel { AutoSelectFirstRow = true };
            var source = new ValuesSource();
            var selected = new List<int?>();
            table.SelectionChanged += (_, e) => selected.Add(e.TriggerRow);
            table.SetTableData(source, true);
            // The window of two rows is set before any data exists. The Fill below then has to
            // fill it.
            table.TableViewModel.SetVisibleRows(0, 2);

            source.Fill(3, 1, 2);

            // The table puts a "#" column before the source's single column.
            Assert.Equal(new[] { "#", "Value" }, table.TableViewModel.Columns.Select(c => c.ColumnId));
            Assert.Equal(3, table.TableViewModel.TotalCount);
            // One Fill raises exactly one selection change, triggered by row 0.
            Assert.Equal(new int?[] { 0 }, selected);
            // No sort has been asked for, so the window shows the first two values in fill order.
            Assert.Equal(new[] { 3.0, 1.0 }, table.TableViewModel.GetVisibleRows().Select(r => (double)r.GetCellValue("Value")));
        }

        [Fact]
        public void AColumnSortsDescendingThenAscendingUnlessItIsNotSortable()
        {
            var table = new FlexiTableViewModel();
            var source = new ValuesSource();
            table.SetTableData(source, true);
            source.Fill(2, 3, 1);
            table.TableViewModel.SetVisibleRows(0, 3);

            // The first sort of a column is descending, and the second sort of the same column
            // turns it ascending.
            table.TableViewModel.Sort("Value");
            Assert.Equal(("Value", SortDirection.Descending), table.TableViewModel.CurrentSort);
            Assert.Equal(new[] { 3.0, 2.0, 1.0 }, table.TableViewModel.GetVisibleRows().Select(r => (double)r.GetCellValue("Value")));
            table.TableViewModel.Sort("Value");
            Assert.Equal(new[] { 1.0, 2.0, 3.0 }, table.TableViewModel.GetVisibleRows().Select(r => (double)r.GetCellValue("Value")));

            table.SetTableColumnSortable("Value", false);
            table.TableViewModel.Sort("Value");
            // Once the column is not sortable, Sort no longer reaches the source, which keeps the
            // Ascending it had before.
            Assert.Equal(SortDirection.Ascending, source.Sort.Item2);
        }

        [Fact]
        public void ScrollingRaisesTheNewVisibleRowsWithinTheRows()
        {
            var table = new FlexiTableViewModel();
            var source = new ValuesSource();
            table.SetTableData(source, true);
            source.Fill(Enumerable.Range(0, 10).Select(i => (double)i).ToArray());
            var changes = new List<(int, int)>();
            table.VisibleRowsChanged += (_, e) => changes.Add((e.FirstVisibleRowIndex, e.VisibleRowCount));

            table.TableViewModel.SetVisibleRows(4, 3);
            table.TableViewModel.SetVisibleRows(9, 3);
            table.TableViewModel.SetVisibleRows(7, 3);

            // Over 10 rows, a window starting at 9 with 3 rows would run past the end. The
            // recorded changes are only (4, 3) and (7, 3), and the last one ends on row 9.
            Assert.Equal(new[] { (4, 3), (7, 3) }, changes);
            Assert.Equal((7, 3), (table.FirstVisibleRowIndex, table.VisibleRowCount));
            Assert.Equal(new[] { 7.0, 8.0, 9.0 }, table.TableViewModel.GetVisibleRows().Select(r => (double)r.GetCellValue("Value")));
        }

        [Fact]
        public void BonusRankingColumnsFormatAndColourTheirCells()
        {
            var table = new FlexiTableViewModel();
            // The column definition supplies the rule schemes and quote field, so the rules format
            // cells as the bonus-ranking table does.
            var definition = BonusRankingTableConfig.GetColumnDefinitions().Single(d => d.ColumnId == "ChangePercent");
            // A colour rule and a text rule are added to the same column, and each cell gets both
            // its text and its brush from them.
            table.AddCondition(new FlexiTableColorConditionRule(definition.ColumnId, definition.ColorScheme) { QuoteField = definition.QuoteField }, definition.ColumnId);
            table.AddCondition(new FlexiTableTextConditionRule(definition.ColumnId, definition.TextScheme, definition.QuoteField), definition.ColumnId);
            var column = table.TableViewModel.GetColumn(definition.ColumnId);
            var rise = new RowData();
            rise.SetCellValue("ChangePercent", 2.345);
            var fall = new RowData();
            fall.SetCellValue("ChangePercent", -1.0);
            var missing = new RowData();
            missing.SetCellValue("ChangePercent", "--");

            // Traced: 2.345 rounds to two decimals with a percent sign and takes the rise brush. A
            // negative value takes the fall brush, and the text "--" passes through with the
            // unchanged brush.
            Assert.Equal(("2.35%", BrushKeys.DataRise), Cell(table, rise, column));
            Assert.Equal(("-1.00%", BrushKeys.DataFall), Cell(table, fall, column));
            Assert.Equal(("--", BrushKeys.DataUnchanged), Cell(table, missing, column));
        }

        [Fact]
        public void PerformanceRangesShowLowAndHighBoundsOrTheValue()
        {
            // The rule reads the Low and High columns for a range and the Profit column for a
            // single value, formatting each with FormatAmount.
            var rule = new PerformanceRangeTextRule("Profit", "Low", "High", PerformanceFormatters.FormatAmount);
            var range = new RowData();
            range.SetCellValue("Low", 123456789.0);
            range.SetCellValue("High", 2345678901.0);
            var value = new RowData();
            value.SetCellValue("Profit", -12345678.0);
            var none = new RowData();
            var cell = new CellData();

            rule.Apply(cell, range);
            // Traced: 123456789 is 1.23456789 亿, shown as 1.235. 2345678901 is 23.45678901 亿,
            // shown as 23.46. The two bounds are joined by "~".
            Assert.Equal("1.235亿~23.46亿", cell.Text);
            rule.Apply(cell, value);
            // With no bounds the Profit value is used: -12345678 is -1234.5678 万, shown as -1235.
            Assert.Equal("-1235万", cell.Text);
            rule.Apply(cell, none);
            // A row with neither bounds nor value shows "--", and the same cell is overwritten on
            // each Apply.
            Assert.Equal("--", cell.Text);
        }

        /// <summary>
        /// Returns the text and foreground key that the table's rules give the cell.
        /// </summary>
        private static (string, string) Cell(FlexiTableViewModel table, RowData row, Privotec.Table.Core.ViewModels.ColumnViewModel column)
        {
            var cell = table.TableViewModel.GetCellData(row, column);
            return (cell.Text, cell.ForegroundKey);
        }
    }
}
