namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// Kind of a filter item named in FilterChangedEventArgs; no member is used yet.
    /// </summary>
    public enum FilterItemType
    {
    }
}
