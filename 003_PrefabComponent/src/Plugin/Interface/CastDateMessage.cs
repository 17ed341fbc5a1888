using System;

namespace PrefabComponent.Plugin.Interface
{
    /// <summary>
    /// Message delivery entity: message for date switching.
    /// </summary>
    public class CastDateMessage : IPluginMessage
    {
        public CastDateMessage(DateTime dateTime)
        {
            // Stored exactly as given, with no change to time of day or kind.
            DateTime = dateTime;
        }

        public DateTime DateTime { get; set; }
    }
}
