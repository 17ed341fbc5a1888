using System.Collections.ObjectModel;
using PrefabComponent.Model;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// A title bar with a menu.
    /// </summary>
    public interface IMenuBar
    {
        void SetGroupMode(PluginMenuModel.GroupMode groupMode = PluginMenuModel.GroupMode.Group);

        void SetMenuList(ObservableCollection<PluginMenuItemModel> pluginMenus);
    }
}
