namespace PrefabComponent.Components.AigcConnectLimitLadder
{
    /// <summary>
    /// Which alert icon a ladder cell draws; the first value means "not worked out yet".
    /// </summary>
    public enum ImageType
    {
        CalcAbleOrDisAbleIndex,
        AbleIndex,
        DisAbleIndex,
        NotReadIndex
    }
}
