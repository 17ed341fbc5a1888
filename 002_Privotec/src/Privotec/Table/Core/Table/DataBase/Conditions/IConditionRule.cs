using Privotec.Table.Core.ViewModels.Data;

namespace Privotec.Table.Core.Table.DataBase.Conditions
{
    /// <summary>
    /// A rule that a column applies to each of its cells: it sets the cell's text or brush key
    /// from the value of the rule's column (or other values) in the same row.
    /// </summary>
    public interface IConditionRule
    {
        /// <summary>
        /// The column whose value the rule reads; it may differ from the column it is added to.
        /// </summary>
        string ColumnId { get; }

        void Apply(CellData cell, RowData row);
    }
}
