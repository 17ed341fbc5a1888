namespace UIPrefabApp
{
    /// <summary>
    /// The business widgets the host creates by type; each member but IndexTree (IndexTreeWidget)
    /// names its controller (member + "Controller" in UIPrefabApp.Widget).
    /// </summary>
    public enum PrivotecWidgetBusinessType
    {
        HotThemeList,
        BlockEvent,
        BlockStock,
        StockDetail,
        IndexTree,
    }
}
