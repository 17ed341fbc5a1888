using Privotec.Core;

namespace PrefabComponent.Components.AigcAShareBlockTableMini
{
    /// <summary>
    /// What the quotation table is set to: the stock it links to the group.
    /// </summary>
    public class TableConfigurationProperties
    {
        public Security LinkSecurity { get; set; }
    }
}
