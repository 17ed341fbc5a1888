using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PrefabComponent.Model
{
    /// <summary>
    /// 图表系列配置 - 增强版
    /// 包含字段名映射和数据格式化信息
    /// </summary>
    public class ChartSeriesConfig
    {
        /// <summary>
        /// API字段名
        /// </summary>
        public string FieldName { get; set; }
        
        /// <summary>
        /// 图例显示名
        /// </summary>
        public string SeriesName { get; set; }
        
        /// <summary>
        /// 颜色配置键
        /// </summary>
        public string ColorKey { get; set; }
        
        /// <summary>
        /// 数据格式化类型
        /// </summary>
        public DataFormat Format { get; set; }
        
        /// <summary>
        /// 指标描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// The description defaults to an empty string, not null.
        /// </summary>
        public ChartSeriesConfig(string fieldName, string seriesName, string colorKey, 
                               DataFormat format, string description = "")
        {
            FieldName = fieldName;
            SeriesName = seriesName;
            ColorKey = colorKey;
            Format = format;
            Description = description;
        }
    }

    /// <summary>
    /// API请求参数包装
    /// </summary>
    public class ChartDataRequest
    {
        /// <summary>
        /// 开始日期
        /// </summary>
        public DateTime StartDate { get; set; }
        
        /// <summary>
        /// 结束日期  
        /// </summary>
        public DateTime EndDate { get; set; }
        
        /// <summary>
        /// 排序字段（默认date）
        /// </summary>
        public string Column { get; set; } = "date";
        
        /// <summary>
        /// 排序方向（默认desc）
        /// </summary>
        public string Order { get; set; } = "desc";

        public ChartDataRequest(DateTime startDate, DateTime endDate)
        {
            StartDate = startDate;
            EndDate = endDate;
        }
    }

    /// <summary>
    /// 处理后的数据点
    /// 用于图表渲染的标准化数据结构
    /// </summary>
    public class ProcessedDataPoint
    {
        /// <summary>
        /// 数据日期
        /// </summary>
        public DateTime Date { get; set; }
        
        /// <summary>
        /// 系列名称（用于图例匹配）
        /// </summary>
        public string SeriesName { get; set; }
        
        /// <summary>
        /// 格式化后的数值
        /// </summary>
        public double Value { get; set; }
        
        /// <summary>
        /// 数据格式类型
        /// </summary>
        public DataFormat Format { get; set; }
    }

    /// <summary>
    /// 图表数据加载结果
    /// 数据层对ViewModel提供的标准接口
    /// </summary>
    public class ChartDataResult
    {
        /// <summary>
        /// 数据加载状态
        /// </summary>
        public DataLoadingState State { get; set; }
        
        /// <summary>
        /// 处理后的数据点集合
        /// </summary>
        public List<ProcessedDataPoint> DataPoints { get; set; } = new();
        
        /// <summary>
        /// 错误信息（当State=Error时）
        /// </summary>
        public string ErrorMessage { get; set; }
        
        /// <summary>
        /// 数据请求时间戳
        /// </summary>
        public DateTime RequestTime { get; set; }

        /// <summary>
        /// 创建成功结果
        /// </summary>
        public static ChartDataResult Success(List<ProcessedDataPoint> dataPoints)
        {
            // The list passed in is stored as it is, and null is accepted.
            return new ChartDataResult 
            { 
                State = DataLoadingState.Success, 
                DataPoints = dataPoints,
                RequestTime = DateTime.Now 
            };
        }

        /// <summary>
        /// 创建错误结果
        /// </summary>
        public static ChartDataResult Error(string errorMessage)
        {
            // DataPoints stays as an empty list, so callers can loop over it without a null check.
            return new ChartDataResult 
            { 
                State = DataLoadingState.Error, 
                ErrorMessage = errorMessage,
                RequestTime = DateTime.Now 
            };
        }

        /// <summary>
        /// 创建加载中结果
        /// </summary>
        public static ChartDataResult Loading()
        {
            // RequestTime is local time when the result is created, not when any request is sent.
            return new ChartDataResult 
            { 
                State = DataLoadingState.Loading,
                RequestTime = DateTime.Now 
            };
        }
    }
    /// <summary>
    /// 指标选择变化事件参数
    /// 用于传递指标系列的选择状态变化信息
    /// </summary>
    public class IndicatorSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 系列名称
        /// </summary>
        public string SeriesName { get; set; }
        
        /// <summary>
        /// 字段名
        /// </summary>
        public string FieldName { get; set; }
        
        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected { get; set; }
    }
}
