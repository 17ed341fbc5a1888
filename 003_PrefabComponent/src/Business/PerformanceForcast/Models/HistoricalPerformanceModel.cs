using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.Table.Core.Table.DataBase.Cells;

namespace PrefabComponent.Business.PerformanceForcast.Models
{
    /// <summary>
    /// 历史业绩数据模型（某只股票的相关三张报表数据）
    /// </summary>
    public class HistoricalPerformanceModel : ObservableObject
    {
        /// <summary>
        /// 报告期
        /// </summary>
        [System.ComponentModel.DisplayName("报告期")]
        public string ReportPeriod { get; set; }

        /// <summary>
        /// 预告类型
        /// </summary>
        [System.ComponentModel.DisplayName("公告类型")]
        public string ForecastType { get; set; }

        /// <summary>
        /// 通知日期
        /// </summary>
        [System.ComponentModel.DisplayName("公告日期")]
        public string DeclareDate { get; set; }

        /// <summary>
        /// 归母净利润
        /// </summary>
        [System.ComponentModel.DisplayName("归母净利润")]
        public double? ParentHolderNetProfit { get; set; }

        /// <summary>
        /// 归母净利润同比
        /// </summary>
        [System.ComponentModel.DisplayName("归母净利润同比")]
        public double? ParentHolderNetProfitYoy { get; set; }

        /// <summary>
        /// 扣非净利润
        /// </summary>
        [System.ComponentModel.DisplayName("扣非净利润")]
        public double? DeductNonRecurringNetProfit { get; set; }

        /// <summary>
        /// 扣非净利润同比
        /// </summary>
        [System.ComponentModel.DisplayName("扣非净利润同比")]
        public double? DeductNonRecurringNetProfitYoy { get; set; }

        /// <summary>
        /// 营业收入
        /// </summary>
        [System.ComponentModel.DisplayName("营业收入")]
        public double? OperatingIncome { get; set; }

        /// <summary>
        /// 营业收入同比
        /// </summary>
        [System.ComponentModel.DisplayName("营业收入同比")]
        public double? OperatingIncomeYoy { get; set; }

        /// <summary>
        /// 区间下限
        /// </summary>
        [DataOnly]
        public double? ParentHolderNetProfitLowBound { get; set; }

        /// <summary>
        /// 区间上限
        /// </summary>
        [DataOnly]
        public double? ParentHolderNetProfitHighBound { get; set; }

        /// <summary>
        /// 区间变动下限
        /// </summary>
        [DataOnly]
        public double? ParentHolderNetProfitLowBoundYoy { get; set; }

        /// <summary>
        /// 区间变动上限
        /// </summary>
        [DataOnly]
        public double? ParentHolderNetProfitHighBoundYoy { get; set; }

        /// <summary>
        /// 区间下限
        /// </summary>
        [DataOnly]
        public double? DeductNonRecurringNetProfitLowBound { get; set; }

        /// <summary>
        /// 区间上限
        /// </summary>
        [DataOnly]
        public double? DeductNonRecurringNetProfitHighBound { get; set; }

        /// <summary>
        /// 区间变动下限
        /// </summary>
        [DataOnly]
        public double? DeductNonRecurringNetProfitLowBoundYoy { get; set; }

        /// <summary>
        /// 区间变动上限
        /// </summary>
        [DataOnly]
        public double? DeductNonRecurringNetProfitHighBoundYoy { get; set; }

        /// <summary>
        /// 区间下限
        /// </summary>
        [DataOnly]
        public double? OperatingIncomeLowBound { get; set; }

        /// <summary>
        /// 区间上限
        /// </summary>
        [DataOnly]
        public double? OperatingIncomeHighBound { get; set; }

        /// <summary>
        /// 区间变动下限
        /// </summary>
        [DataOnly]
        public double? OperatingIncomeLowBoundYoy { get; set; }

        /// <summary>
        /// 区间变动上限
        /// </summary>
        [DataOnly]
        public double? OperatingIncomeHighBoundYoy { get; set; }

        /// <summary>
        /// 是否为预告数据
        /// </summary>
        [DataOnly]
        public bool IsPreviewType => ForecastType == "preview";
    }
}
