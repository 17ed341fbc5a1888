using System.Collections.Generic;

namespace Privotec.Table.Core.ViewModels.Data
{
    /// <summary>
    /// One row of a table: its index, the object it was made from, and its cell values by column id.
    /// </summary>
    public class RowData
    {
        private readonly Dictionary<string, object> _cells = new Dictionary<string, object>();

        public int Index { get; set; }

        public object SourceObject { get; set; }

        public void SetCellValue(string columnId, object value)
        {
            _cells[columnId] = value;
        }

        /// <summary>
        /// The value of a cell, or null when the row has none for that column.
        /// </summary>
        public object GetCellValue(string columnId)
        {
            return columnId != null && _cells.TryGetValue(columnId, out var value) ? value : null;
        }
    }
}
