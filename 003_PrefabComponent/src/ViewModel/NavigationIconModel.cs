namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// An icon shown while the pointer is over a navigation entry.
    /// </summary>
    public class NavigationIconModel
    {
    }
}
