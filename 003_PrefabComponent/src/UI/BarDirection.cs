namespace PrefabComponent.UI
{
    /// <summary>
    /// Side a horizontal bar grows from.
    /// </summary>
    public enum BarDirection
    {
        LeftToRight,
        RightToLeft
    }
}
