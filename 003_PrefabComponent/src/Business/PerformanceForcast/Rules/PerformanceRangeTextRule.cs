using System;
using Privotec.Table.Core.Table.DataBase.Conditions;
using Privotec.Table.Core.ViewModels.Data;

namespace PrefabComponent.Business.PerformanceForcast.Rules
{
    /// <summary>
    /// Shows a forecast range: "low~high" from the row's low and high bound cells, one figure when
    /// only one bound is known or both are equal, else the column's own value; each figure through
    /// the formatter.
    /// </summary>
    public class PerformanceRangeTextRule : IConditionRule
    {
        private readonly string _lowBoundColumnId;
        private readonly string _highBoundColumnId;
        private readonly Func<double?, string> _formatter;

        public PerformanceRangeTextRule(string columnId, string lowBoundColumnId, string highBoundColumnId, Func<double?, string> formatter)
        {
            ColumnId = columnId;
            _lowBoundColumnId = lowBoundColumnId;
            _highBoundColumnId = highBoundColumnId;
            _formatter = formatter;
        }

        public string ColumnId { get; }

        public void Apply(CellData cell, RowData row)
        {
            var low = ToNumber(row.GetCellValue(_lowBoundColumnId));
            var high = ToNumber(row.GetCellValue(_highBoundColumnId));
            if (low.HasValue && high.HasValue && low != high)
            {
                cell.Text = $"{_formatter(low)}~{_formatter(high)}";
                return;
            }
            cell.Text = _formatter(low ?? high ?? ToNumber(row.GetCellValue(ColumnId)));
        }

        private static double? ToNumber(object value)
        {
            return value is double number && !double.IsNaN(number) ? number : null;
        }
    }
}
