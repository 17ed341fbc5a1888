namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// Whether a panel has data to show or shows its no-data placeholder.
    /// </summary>
    public enum DataStatus
    {
        Normal,
        NoData
    }
}
