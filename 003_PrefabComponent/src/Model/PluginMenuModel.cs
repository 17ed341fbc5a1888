using System.Collections.ObjectModel;
using PrefabComponent.Base;

namespace PrefabComponent.Model
{
    /// <summary>
    /// The menu of a plug-in title bar: its items and how checking groups them.
    /// </summary>
    public class PluginMenuModel : BaseModel
    {
        /// <summary>
        /// How the menu's checkable items behave.
        /// </summary>
        public enum GroupMode
        {
            /// <summary>Checking an item unchecks the others of its group.</summary>
            Group
        }

        public GroupMode Mode { get; set; }

        public ObservableCollection<PluginMenuItemModel> MenuList { get; set; } = new ObservableCollection<PluginMenuItemModel>();
    }
}
