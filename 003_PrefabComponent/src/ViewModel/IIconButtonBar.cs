namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// A title bar with an icon button and its tooltip.
    /// </summary>
    public interface IIconButtonBar
    {
    }
}
