namespace Privotec.Table.Core.Table.Sorting
{
    /// <summary>
    /// Direction in which a table column sorts its rows.
    /// </summary>
    public enum SortDirection
    {
        None,
        Ascending,
        Descending,
    }
}
