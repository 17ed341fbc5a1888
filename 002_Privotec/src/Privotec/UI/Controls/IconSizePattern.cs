namespace Privotec.UI.Controls
{
    /// <summary>
    /// Size step of an icon.
    /// </summary>
    public enum IconSizePattern
    {
        Normal_Plus,
        OverSize100,
        Prop
    }
}
