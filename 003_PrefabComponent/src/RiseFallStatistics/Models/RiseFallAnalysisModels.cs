using System.Collections.Generic;

namespace RiseFallStatistics.Models
{
    /// <summary>
    /// 涨跌统计设置模型
    /// </summary>
    public class RiseFallSettingModel
    {
        /// <summary>
        /// 市场类型 (0:A股, 1:港股)
        /// </summary>
        public int TypeIndex { get; set; }
    }

    // ==================== 港股涨跌统计数据模型 ====================

    /// <summary>
    /// 港股涨跌统计API响应
    /// </summary>
    public class HkRiseFallResponse
    {
        /// <summary>
        /// 状态码
        /// </summary>
        public int status_code { get; set; }

        /// <summary>
        /// 状态消息
        /// </summary>
        public string status_msg { get; set; }

        /// <summary>
        /// 统计数据
        /// </summary>
        public HkRiseFallData data { get; set; }
    }

    /// <summary>
    /// 港股涨跌统计数据
    /// </summary>
    public class HkRiseFallData
    {
        /// <summary>
        /// 上涨区间分布
        /// </summary>
        public List<HkRangeItem> increase_ranges { get; set; }

        /// <summary>
        /// 下跌区间分布
        /// </summary>
        public List<HkRangeItem> decline_ranges { get; set; }

        /// <summary>
        /// 平盘数量
        /// </summary>
        public int zero_range { get; set; }
    }

    /// <summary>
    /// 港股区间项
    /// </summary>
    public class HkRangeItem
    {
        /// <summary>
        /// 区间名称
        /// </summary>
        public string range { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public int count { get; set; }
    }

    /// <summary>
    /// 柱图数据模型
    /// </summary>
    public class RiseFallStatisticsBarModel
    {
        /// <summary>
        /// 区间标签
        /// </summary>
        public string IntervalLabel { get; set; } = string.Empty;

        /// <summary>
        /// 数量
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 分组（涨/跌）
        /// </summary>
        public string Group { get; set; } = string.Empty; 

        /// <summary>
        /// 百分比
        /// </summary>
        public double Percent { get; set; }

        /// <summary>
        /// 柱图显示
        /// </summary>
        public string BrushKey
        {
            // Group "涨" maps to red and "平" to gray. Any other value, including the default empty
            // string, falls through to green, so a misspelled group renders as a fall.
            get
            {                
                // Comparison is exact and ordinal, so a group label with stray whitespace will not
                // match and is drawn green.
                if (Group == "涨") return Privotec.UI.BrushKeys.Red6;
                if (Group == "平") return Privotec.UI.BrushKeys.Gray7;
                return Privotec.UI.BrushKeys.Green6;
            }
        }
    }
}
