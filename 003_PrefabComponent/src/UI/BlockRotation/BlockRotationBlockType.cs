namespace PrefabComponent.UI.BlockRotation
{
    /// <summary>
    /// The block groups whose rotation is shown.
    /// </summary>
    public enum BlockRotationBlockType
    {
        ThsIndex,
        IndustryIndex,
        ConceptionIndex,
        RegionIndex,
    }
}
