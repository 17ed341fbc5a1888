using PrefabComponent.Model;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// A title bar with an icon button and its tooltip.
    /// </summary>
    public interface IIconButtonBar
    {
        void HandleButtonClick(PluginIconBarModel pluginIconBar);

        void SetIconKey(string iconKey);

        void SetToolTips(string tips);

        void ShowTips(bool show);
    }
}
