using System;

namespace Privotec.Table.Core.Events
{
    /// <summary>
    /// Raised when the selection changes; TriggerRow is the row that was selected, null when the
    /// selection was cleared.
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
