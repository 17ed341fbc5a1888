using System;

namespace Privotec.Table.Core.DataSources
{
    /// <summary>
    /// One column a data source offers: its id (the cell key in each row), header text and type.
    /// </summary>
    public class ColumnDescriptor
    {
        public string ColumnId { get; set; }

        public string DisplayName { get; set; }

        public Type DataType { get; set; }
    }
}
