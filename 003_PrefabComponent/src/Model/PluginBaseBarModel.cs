using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.Model
{
    /// <summary>
    /// What every plug-in title bar shows: the plug-in's name.
    /// </summary>
    public partial class PluginBaseBarModel : BaseModel
    {
        [ObservableProperty]
        private string pluginName;
    }
}
