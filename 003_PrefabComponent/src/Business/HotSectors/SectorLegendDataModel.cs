using Privotec.UI;

using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;

namespace PrefabComponent.Business.HotSectors
{
    /// <summary>
    /// 领涨板块的数据模型
    /// </summary>
    public partial class SectorLegendDataModel : BaseModel
    {
        /// <summary>
        /// 看多力度：
        /// </summary>
        [ObservableProperty]
        private string bullishName = "看多力度：";

        /// <summary>
        /// 看多力度数值
        /// </summary>
        [ObservableProperty]
        private string currentBullish = "--";

        /// <summary>
        /// 现价涨幅
        /// </summary>
        [ObservableProperty]
        private string currentBiddingRisePercent = "--";

        /// <summary>
        /// 现价涨幅刷新颜色
        /// </summary>
        [ObservableProperty]
        private string currentBiddingBrushKey = BrushKeys.DataUnchanged;

        /// <summary>
        /// 现价上涨家数
        /// </summary>
        [ObservableProperty]
        private string currentRiseCount = "-";

        /// <summary>
        /// 现价下跌家数
        /// </summary>
        [ObservableProperty]
        private string currentDownCount = "-";

        /// <summary>
        /// 现价平家数
        /// </summary>
        [ObservableProperty]
        private string currentFlatCount = "-";
    }
}
