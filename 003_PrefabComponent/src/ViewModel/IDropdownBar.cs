using System.Collections.ObjectModel;
using PrefabComponent.Model;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// A title bar with dropdowns.
    /// </summary>
    public interface IDropdownBar
    {
        void SetDropdownList(ObservableCollection<PluginDropdownModel> pluginDropdowns);
    }
}
