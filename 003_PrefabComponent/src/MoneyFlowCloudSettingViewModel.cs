namespace PrefabComponent
{
    /// <summary>
    /// 资金流向云设置模型
    /// 默认 indexType=Top20，dataMode=个股资金
    /// </summary>
    public class MoneyFlowCloudSettingViewModel
    {
        /// <summary>当前指标类型（Top10/Top20/Top40）</summary>
        public string IndexType { get; set; } = MoneyFlowCloudConstants.TopN_20;

        /// <summary>数据类型（个股资金=股票 vs 板块资金=行业/概念板块）</summary>
        public string DataMode { get; set; } = MoneyFlowCloudConstants.DataMode_Stock;
    }
}
