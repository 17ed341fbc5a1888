namespace Privotec.UI
{
    /// <summary>
    /// A grid that can redraw all of its data, one row or one cell.
    /// </summary>
    public interface IGridInterfaceRefresh
    {
        void Refresh();
    }
}
