namespace Privotec.UI.Attach
{
    /// <summary>
    /// Size step of a widget.
    /// </summary>
    public enum WidgetSize
    {
        Small,
        Normal
    }
}
