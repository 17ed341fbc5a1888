namespace Privotec.UI.Controls
{
    /// <summary>
    /// Where a tip shows relative to its target.
    /// </summary>
    public enum DirectionType
    {
        CenterTop
    }
}
