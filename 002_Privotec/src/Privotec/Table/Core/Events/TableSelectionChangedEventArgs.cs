using System;

namespace Privotec.Table.Core.Events
{
    /// <summary>
    /// Raised when a row is selected; TriggerRow is that row.
    /// </summary>
    public class TableSelectionChangedEventArgs : EventArgs
    {
        public TableSelectionChangedEventArgs(int? triggerRow)
        {
            TriggerRow = triggerRow;
        }

        public int? TriggerRow { get; }
    }
}
