
namespace PrefabComponent.Business.HotTheme.ViewModel
{
    /// <summary>
    /// 板块树的数据源
    /// </summary>
    public class StockBlockTypeInfo
    {
        /// <summary>
        /// 属性名称
        /// </summary>
        public string AttributeKey { get; set; }

        /// <summary>
        /// 属性值
        /// </summary>
        public string AttributeValue { get; set; }

        /// <summary>
        /// None of the three properties has an initializer, so each stays null until it is set.
        /// </summary>
        public string IndexId { get; set; }
    }
}
