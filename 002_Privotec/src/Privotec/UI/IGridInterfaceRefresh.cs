namespace Privotec.UI
{
    /// <summary>
    /// A grid that can redraw all of its data.
    /// </summary>
    public interface IGridInterfaceRefresh
    {
        void Refresh();
    }
}
