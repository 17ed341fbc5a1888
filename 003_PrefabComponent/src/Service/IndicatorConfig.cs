using System;
using System.Collections.Generic;

namespace PrefabComponent.Service
{
    /// <summary>
    /// 指标选择配置（简化版）
    /// </summary>
    public class IndicatorSelectionConfig
    {
        /// <summary>
        /// 已选择的指标列表
        /// </summary>
        public List<IndicatorConfigItem> SelectedIndicators { get; set; } = new();

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime LastUpdated { get; set; }

        /// <summary>
        /// 指标ID和设计器配置Id
        /// </summary>
        public Dictionary<string, List<string>> OverLays { get; set; } = new Dictionary<string, List<string>>();

    }
    /// <summary>
    /// 指标配置项（简化版）
    /// </summary>
    public class IndicatorConfigItem
    {
        /// <summary>
        ///  指标名称
        /// </summary>
        public string? SeriesName { get; set; }

        /// <summary>
        ///  显示格式名称
        /// </summary>
        public string? FieldName { get; set; }
    }
}
