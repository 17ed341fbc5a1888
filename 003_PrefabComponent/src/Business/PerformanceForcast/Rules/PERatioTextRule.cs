using Privotec.Table.Core.Table.DataBase.Conditions;
using Privotec.Table.Core.ViewModels.Data;

namespace PrefabComponent.Business.PerformanceForcast.Rules
{
    /// <summary>
    /// Shows a price-earnings ratio with two decimals; a negative ratio (a loss) shows "亏损", a
    /// missing one "--".
    /// </summary>
    public class PERatioTextRule : IConditionRule
    {
        public PERatioTextRule(string columnId)
        {
            ColumnId = columnId;
        }

        public string ColumnId { get; }

        public void Apply(CellData cell, RowData row)
        {
            var value = row.GetCellValue(ColumnId);
            if (value is not double ratio || double.IsNaN(ratio))
            {
                cell.Text = "--";
                return;
            }
            cell.Text = ratio < 0 ? "亏损" : ratio.ToString("F2");
        }
    }
}
