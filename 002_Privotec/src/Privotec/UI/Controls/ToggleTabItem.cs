namespace Privotec.UI.Controls
{
    /// <summary>
    /// One tab of a ToggleTabControl: its header text and the caller's tag.
    /// </summary>
    public class ToggleTabItem
    {
        public string Header { get; set; }

        public object Tag { get; set; }
    }
}
