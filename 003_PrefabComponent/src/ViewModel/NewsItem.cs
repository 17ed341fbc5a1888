namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// One news line of the news list.
    /// </summary>
    public class NewsItem
    {
    }
}
