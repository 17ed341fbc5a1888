/*
 * Defines the data shapes for a theme event list. ThemeEventListResponse, ThemeEventListData and
 * ThemeEventRawItem map the list API's snake_case JSON through System.Text.Json attributes.
 * ThemeEventItem is the bindable row that carries the same three values plus display state. Only
 * its ObservableProperty fields (selection, colour keys and tooltip) get change-notifying
 * properties from the CommunityToolkit generator, so ThemeName, MetricText, IsHighlighted and the
 * sort values do not notify when changed. Colours are stored as BrushKeys key strings, defaulting
 * to Gray9 text, a Transparent normal background and a T2 selected background.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI;

namespace PrefabComponent.Business.ThemeEventList
{
    #region ViewModel

    /// <summary>
    /// 主题事件列表项
    /// </summary>
    public partial class ThemeEventItem : ObservableObject
    {
        /// <summary>
        /// 主题名称（原始值，可能为空）
        /// </summary>
        public string ThemeName { get; set; }

        /// <summary>
        /// 显示用主题名称（空值转 "--"）
        /// </summary>
        public string DisplayThemeName => !string.IsNullOrEmpty(ThemeName) ? ThemeName : "--";

        /// <summary>
        /// 排序序号
        /// </summary>
        public int SerialNumber { get; set; }

        /// <summary>
        /// 排序用数值（如数量）
        /// </summary>
        public double? SortValue { get; set; }

        /// <summary>
        /// 最近事件时间戳（排序用）
        /// </summary>
        public long LatestEventTime { get; set; }

        /// <summary>
        /// 选中状态
        /// </summary>
        [ObservableProperty]
        private bool isSelected;

        /// <summary>
        /// 主题名称字体颜色
        /// </summary>
        [ObservableProperty]
        private string themeNameColor = BrushKeys.Gray9;

        /// <summary>
        /// 指标数据字体颜色
        /// </summary>
        [ObservableProperty]
        private string metricTextColor = BrushKeys.Gray9;

        /// <summary>
        /// 普通状态背景色
        /// </summary>
        [ObservableProperty]
        private string normalBackgroundColor = BrushKeys.Transparent;

        /// <summary>
        /// 选中状态背景色
        /// </summary>
        [ObservableProperty]
        private string selectedBackgroundColor = BrushKeys.T2;

        /// <summary>
        /// 指标数据展示文本
        /// </summary>
        public string MetricText { get; set; }

        /// <summary>
        /// 数字是否超过阈值（用于高亮显示）
        /// </summary>
        public bool IsHighlighted { get; set; }

        /// <summary>
        /// 名称提示文字
        /// </summary>
        [ObservableProperty]
        private string themeNameToolTip;
    }

    #endregion

    #region API相关

    /// <summary>
    /// 主题事件列表接口响应
    /// </summary>
    public class ThemeEventListResponse
    {
        /// <summary>
        /// IsSuccess treats only a status_code of 0 as success; status_msg and trace_id travel
        /// alongside it.
        /// </summary>
        [JsonPropertyName("status_code")]
        public int StatusCode { get; set; }

        [JsonPropertyName("status_msg")]
        public string StatusMsg { get; set; }

        /// <summary>
        /// Data stays null when the data property is missing from the JSON, and Themes below stays
        /// null in the same way.
        /// </summary>
        [JsonPropertyName("data")]
        public ThemeEventListData Data { get; set; }

        [JsonPropertyName("trace_id")]
        public string TraceId { get; set; }

        /// <summary>
        /// 是否成功（status_code == 0）
        /// </summary>
        public bool IsSuccess => StatusCode == 0;
    }

    /// <summary>
    /// 响应数据体
    /// </summary>
    public class ThemeEventListData
    {
        [JsonPropertyName("themes")]
        public List<ThemeEventRawItem> Themes { get; set; }
    }

    /// <summary>
    /// 接口返回的原始主题项
    /// </summary>
    public class ThemeEventRawItem
    {
        /// <summary>
        /// May be null or empty; ThemeEventItem.DisplayThemeName shows "--" for such a name.
        /// </summary>
        [JsonPropertyName("theme_name")]
        public string ThemeName { get; set; }

        /// <summary>
        /// Because this is nullable, both a JSON null and a missing sort_value end up as null,
        /// matching ThemeEventItem.SortValue.
        /// </summary>
        [JsonPropertyName("sort_value")]
        public double? SortValue { get; set; }

        /// <summary>
        /// A non-nullable long: a missing latest_event_time becomes 0, while an explicit JSON null
        /// makes System.Text.Json throw during deserialisation.
        /// </summary>
        [JsonPropertyName("latest_event_time")]
        public long LatestEventTime { get; set; }
    }

    #endregion
}
