namespace PrefabComponent.UI.BlockRotation
{
    /// <summary>
    /// The days over which the rank frequency is counted.
    /// </summary>
    public enum BlockRotationRankPeriod
    {
        FiveDays,
        TenDays,
        TwentyDays,
        ThirdtyDays,
    }
}
