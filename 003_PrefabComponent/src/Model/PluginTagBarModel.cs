using PrefabComponent.Base;

namespace PrefabComponent.Model
{
    /// <summary>
    /// One tag of a plug-in title bar: its text key, whether it starts checked, and what it
    /// passes on when checked.
    /// </summary>
    public class PluginTagBarModel : BaseModel
    {
        public string ContentKey { get; set; }

        public bool IsChecked { get; set; }

        public object Tag { get; set; }
    }
}
