using System.Windows;
using PrefabComponent.Plugin.Interface;

namespace PrefabComponent.Plugin
{
    /// <summary>
    /// A plug-in: the services the window hands it, and the content it shows once
    /// InitPluginComponent has built it.
    /// </summary>
    public abstract class PluginBase
    {
        protected PluginBase(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
        {
            PluginSetting = pluginSetting;
            FrameMenuCreator = frameMenuCreator;
            PluginMessageCenter = pluginMessageCenter;
        }

        public IPluginSetting PluginSetting { get; }

        public IFrameMenuCreator FrameMenuCreator { get; }

        public IPluginMessageCenter PluginMessageCenter { get; }

        public abstract UIElement PluginContent { get; }

        public abstract void InitPluginComponent();
    }
}
