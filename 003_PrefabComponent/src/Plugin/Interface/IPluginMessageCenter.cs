using System;

namespace PrefabComponent.Plugin.Interface
{
    /// <summary>
    /// Carries messages between the plug-ins of one group.
    /// </summary>
    public interface IPluginMessageCenter
    {
        /// <summary>
        /// Raised with each message another plug-in of the group casts.
        /// </summary>
        event Action<IPluginMessage> MessageReceived;

        void CastMessageToGroup(IPluginMessage message);
    }
}
