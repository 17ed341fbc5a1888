namespace PrefabComponent.Business.HotTheme
{
    /// <summary>
    /// Which list the hot-theme table shows: the theme's blocks or all its stocks.
    /// </summary>
    public enum HotThemeType
    {
        AllBlock,
        AllStock,
    }
}
