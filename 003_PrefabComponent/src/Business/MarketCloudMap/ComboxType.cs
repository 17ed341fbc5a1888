namespace PrefabComponent.Business.MarketCloudMap
{
    /// <summary>
    /// Which selector of the cloud map changed: market range, area (tile size) or colour.
    /// </summary>
    public enum ComboxType
    {
        Market,
        Area,
        Color
    }
}
