using Privotec.Core;

namespace PrefabComponent.Plugin.Interface
{
    /// <summary>
    /// Message delivery entity: a message when the stock is converted.
    /// </summary>
    public class SecurityDbClickedMessage : IPluginMessage
    {
        public SecurityDbClickedMessage(Security security)
        {
            CastSecurity = security;
        }

        /// <summary>
        /// Holds the security that was double-clicked, which the constructor sets.
        /// </summary>
        public Security CastSecurity { get; set; }
    }
}
