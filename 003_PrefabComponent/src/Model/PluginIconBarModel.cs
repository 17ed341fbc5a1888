using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.Model
{
    /// <summary>
    /// The icon of a plug-in title bar: its geometry key, tooltip and visibility.
    /// </summary>
    public partial class PluginIconBarModel : BaseModel
    {
        [ObservableProperty]
        private string iconGeometryKey;

        [ObservableProperty]
        private string iconToolTip;

        [ObservableProperty]
        private bool isVisible;
    }
}
