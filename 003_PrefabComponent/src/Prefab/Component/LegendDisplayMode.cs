namespace PrefabComponent.Prefab.Component
{
    /// <summary>
    /// How a chart's legend lays out its items.
    /// </summary>
    public enum LegendDisplayMode
    {
        /// <summary>Items side by side, left to right, above the plot.</summary>
        LeftRight
    }
}
