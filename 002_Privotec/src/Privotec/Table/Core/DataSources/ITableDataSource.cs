using System;
using System.Collections.Generic;
using Privotec.Table.Core.Table.Sorting;
using Privotec.Table.Core.ViewModels.Data;

namespace Privotec.Table.Core.DataSources
{
    /// <summary>
    /// What a table reads its rows from: columns, row count, a window of rows, and the sort.
    /// </summary>
    public interface ITableDataSource
    {
        event EventHandler<DataChangedEventArgs> DataChanged;

        int GetTotalCount();

        IEnumerable<ColumnDescriptor> GetColumnDescriptors();

        IEnumerable<RowData> GetData(int startIndex, int count);

        void SetSort(string columnId, SortDirection direction);
    }
}
