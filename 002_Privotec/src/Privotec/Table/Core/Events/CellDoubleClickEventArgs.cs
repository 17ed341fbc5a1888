using System;

namespace Privotec.Table.Core.Events
{
    /// <summary>
    /// Raised when a cell of a data row is double-clicked.
    /// </summary>
    public class CellDoubleClickEventArgs : EventArgs
    {
        public CellDoubleClickEventArgs(int rowIndex)
        {
            RowIndex = rowIndex;
        }

        public int RowIndex { get; }
    }
}
