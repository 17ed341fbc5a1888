/*
 * Fixed strings for the money-flow cloud component: its title, type name, two settings keys built
 * from the type name, and the allowed Top-N and data-mode values.
 */
namespace PrefabComponent
{
    /// <summary>
    /// 资金流向云组件常量定义（个股 / 板块）
    /// </summary>
    public static class MoneyFlowCloudConstants
    {
        public const string Title = "资金流向云";
        public const string ComponentType = "MoneyFlowCloud";

        /// <summary>
        /// The interpolation joins two constants, so the key is fixed when compiled:
        /// "MoneyFlowCloud_TopNKey".
        /// </summary>
        public const string IndexKey = $"{ComponentType}_TopNKey";

        public const string TopN_10 = "Top10";
        public const string TopN_20 = "Top20";
        public const string TopN_40 = "Top40";
        /// <summary>topN 字段名</summary>
        public const string TopN_Key = "TopN";

        public const string DataModeKey = $"{ComponentType}_DataModeKey";
        public const string DataMode_Stock = "个股资金";
        public const string DataMode_Block = "板块资金";

        /// <summary>
        /// Allowed topN values. SetTopN rejects any string not in this list and lists them in this
        /// order in its error message.
        /// </summary>
        public static readonly System.Collections.Generic.List<string> IndexItems
            = new() { TopN_10, TopN_20, TopN_40 };

        public static readonly System.Collections.Generic.List<string> DataModeItems
            = new() { DataMode_Stock, DataMode_Block };
    }
}
