namespace PrefabComponent.Model
{
    /// <summary>
    /// How a tree-map tile was clicked.
    /// </summary>
    public enum TreeMapNodeClickType
    {
        Click,
        DoubleClick
    }
}
