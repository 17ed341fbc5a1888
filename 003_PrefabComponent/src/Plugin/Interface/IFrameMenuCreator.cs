using System.Windows.Controls;

namespace PrefabComponent.Plugin.Interface
{
    /// <summary>
    /// The frame of the plug-in window: fills its context menu.
    /// </summary>
    public interface IFrameMenuCreator
    {
        void CreateFrameContextMenu(ContextMenu contextMenu);
    }
}
