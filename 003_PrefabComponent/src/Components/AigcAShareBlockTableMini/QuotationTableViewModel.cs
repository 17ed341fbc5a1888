using PrefabComponent.ComplexPrefab.FlexiTable;

namespace PrefabComponent.Components.AigcAShareBlockTableMini
{
    /// <summary>
    /// The quotation table of the block table: a FlexiTable with its settings.
    /// </summary>
    public class QuotationTableViewModel : FlexiTableViewModel
    {
        public TableConfigurationProperties ConfigurationProperties { get; } = new TableConfigurationProperties();
    }
}
