namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// Text shown on the left or right of a navigation entry.
    /// </summary>
    public class NavigationTextModel
    {
    }
}
