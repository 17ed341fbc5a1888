namespace PrefabComponent.Business.ThemeEventList
{
    /// <summary>
    /// The tabs of the theme list: hot themes ranked by heat, or all themes ranked by change.
    /// </summary>
    public enum ThemeEventListTabType
    {
        Hot,
        All,
    }
}
