using System;
using System.Windows;
using PrefabComponent.Plugin.Interface;
using Privotec.UI.Controls;

namespace PrefabComponent.Plugin
{
    /// <summary>
    /// Describes one panel to the widget window (its ID, icon, name and size) and creates its
    /// plug-in. The window starts and stops the plug-in's data through IDataFeedControl.
    /// </summary>
    public abstract class CommonPluginCreator<TPlugin> where TPlugin : PluginBase
    {
        public abstract string PluginID { get; }

        public abstract PrivotecIconConst DisplayIcon { get; }

        /// <summary>
        /// The size a new window of the panel opens with; 800 by 500, the size most panels ask for.
        /// </summary>
        public virtual Size DefaultSize => new Size(800, 500);

        /// <summary>
        /// Whether the panel may be popped out of its frame and deleted.
        /// </summary>
        public virtual bool IsPopDelEnabled => true;

        public virtual string FriendlyName => PluginID;

        /// <summary>
        /// Creates the plug-in with the window's services and builds its content.
        /// </summary>
        public TPlugin CreatePlugin(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
        {
            var plugin = (TPlugin)Activator.CreateInstance(typeof(TPlugin), pluginSetting, frameMenuCreator, pluginMessageCenter);
            plugin.InitPluginComponent();
            return plugin;
        }
    }
}
