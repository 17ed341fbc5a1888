namespace Privotec.UI.Controls
{
    /// <summary>
    /// The kind of a tip, which picks its icon.
    /// </summary>
    public enum TipIconType
    {
        Info
    }
}
