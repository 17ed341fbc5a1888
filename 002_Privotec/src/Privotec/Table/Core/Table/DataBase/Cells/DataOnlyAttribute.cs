using System;

namespace Privotec.Table.Core.Table.DataBase.Cells
{
    /// <summary>
    /// Marks a row-model property that carries data for the row but is not shown as a column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataOnlyAttribute : Attribute
    {
    }
}
