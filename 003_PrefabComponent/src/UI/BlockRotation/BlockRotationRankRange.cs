namespace PrefabComponent.UI.BlockRotation
{
    /// <summary>
    /// How many ranks of each day are shown.
    /// </summary>
    public enum BlockRotationRankRange
    {
        AroundTen,
        TopTen,
        TopFifteen,
        TopTwenty,
        TopThirdty,
        TopFifty,
    }
}
