namespace PrefabComponent.Business.ThemeEventList
{
    /// <summary>
    /// What the theme list shows: rows, or the empty state.
    /// </summary>
    public enum ThemeEventListState
    {
        Empty,
        Success,
    }
}
