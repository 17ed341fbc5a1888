using Privotec.Core;

namespace PrefabComponent.Plugin.Interface
{
    /// <summary>
    /// Message delivery entity: a message when the stock is converted.
    /// </summary>
    public class CastSecurityMessage : IPluginMessage
    {
        /// <summary>
        /// The security may be null; nothing here checks it.
        /// </summary>
        public CastSecurityMessage(Security security)
        {
            CastSecurity = security;
        }
        /// <summary>
        /// Whether the globally enabled algorithm requests inspection
        /// </summary>
        public bool IsNeedGloablPass { get; set; }
        /// <summary>
        /// The security to switch to; it can be replaced after the message is built.
        /// </summary>
        public Security CastSecurity { get; set; }
    }
}
