using System;
using System.Collections.Generic;
using Privotec.Table.Core.ViewModels.Data;

namespace Privotec.Table.Core.DataSources
{
    /// <summary>
    /// Raised by a data source when its rows change, with the range and, where known, the new rows.
    /// </summary>
    public class DataChangedEventArgs : EventArgs
    {
        public DataChangedEventArgs(DataChangeType changeType, int startIndex, int newTotalCount)
        {
            ChangeType = changeType;
            StartIndex = startIndex;
            NewTotalCount = newTotalCount;
        }

        public DataChangeType ChangeType { get; }

        public int StartIndex { get; }

        public int NewTotalCount { get; }

        public IEnumerable<RowData> NewData { get; set; }
    }
}
