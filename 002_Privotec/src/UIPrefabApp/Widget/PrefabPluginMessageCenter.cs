using System;
using PrefabComponent.Plugin.Interface;

namespace UIPrefabApp.Widget
{
    /// <summary>
    /// The message center of the widget windows' plug-ins: the plug-ins that listen to it form the
    /// group, and a cast message reaches each of them.
    /// </summary>
    internal class PrefabPluginMessageCenter : IPluginMessageCenter
    {
        public event Action<IPluginMessage> MessageReceived;

        public void CastMessageToGroup(IPluginMessage message)
        {
            if (message != null)
            {
                MessageReceived?.Invoke(message);
            }
        }
    }
}
