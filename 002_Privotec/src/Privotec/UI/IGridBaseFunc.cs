namespace Privotec.UI
{
    /// <summary>
    /// What a grid offers its columns: sorting by a column's header key.
    /// </summary>
    public interface IGridBaseFunc
    {
        void Sort(string headerKey, bool isAscending);
    }
}
