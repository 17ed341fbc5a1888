namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// Marker shape of a legend item.
    /// </summary>
    public enum LegendItemType
    {
        Circle,
        Rectangle
    }
}
