namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// A title bar with a menu.
    /// </summary>
    public interface IMenuBar
    {
    }
}
