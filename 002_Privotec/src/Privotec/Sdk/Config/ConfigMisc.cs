/*
 * Defines plain data types for the configuration layer. Most event classes carry nothing beyond
 * their type, while a few add one value such as a price, a period or a display time. The indicator
 * argument types share a key through an abstract base. DynamicParameterBase converts between
 * strings and a small fixed set of value types named by text. The settings models set their
 * defaults through property initializers, so a newly constructed object already holds usable
 * values, and ListOperationItem can also be built as a copy of any IListOperationItem.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel.DataAnnotations;

namespace Privotec.Sdk.Config
{
    /// <summary>
    /// 最优列表设置周知
    /// </summary>
    public class ListSettingEvent
    {
        /// <summary>
        /// 恢复默认设置
        /// </summary>
        public bool RestoreDefault { get; set; }

        /// <summary>
        /// 列表设置数据集
        /// </summary>
        public List<Core.Field> ListField { get; set; }

        /// <summary>
        /// 改变类型
        /// </summary>
        public ListSettingChangeType ChangeType { get; set; }
    }

    /// <summary>
    /// 分时图重新塑形通告
    /// </summary>
    public class TrendReplotEvent
    {

    }

    /// <summary>
    /// 均线改变时，对应的分时均线视图刷新的通告事件，添加，删除，关闭均线的功能需推送该事件
    /// </summary>
    public class TrendAverageLineReplotEvent
    {

    }

    /// <summary>
    /// 十字光标的控制
    /// </summary>
    public class CrosshairsEvent
    {
    }


    /// <summary>
    /// K线重新塑形通告
    /// </summary>
    public class CandleReplotEvent
    {

    }

    /// <summary>
    /// 指标参数调整
    /// </summary>
    public abstract class IndictorEventArgs : System.EventArgs
    {
        /// <summary>
        /// Inherited by each of the three argument types below; the base is abstract, so only those
        /// subtypes can be instantiated.
        /// </summary>
        public string IndicatorKey
        {
            get;
            set;
        }
    }

    public class IndicatorVisibilityArgs : IndictorEventArgs
    {
        public bool IsVisible { set; get; }
    }

    public class IndicatorOpenSettingArgs : IndictorEventArgs
    {
    }

    public class IndicatorCurdArgs : IndictorEventArgs
    {
        /// <summary>
        /// Its IndicatorCurd value tells which kind of change applies to the indicator named by the
        /// inherited key.
        /// </summary>
        public IndicatorCurd CurdType { set; get; }
    }


    /// <summary>
    ///  上下涨跌停刷新K线（分时实时、历史）
    /// </summary>
    public class LimitCandleEvent
    {

    }

    /// <summary>
    /// 手工单轨迹出发刷新分时持仓线
    /// </summary>
    public class PositionLineReplotEvent
    {

    }

    /// <summary>
    /// 实时分时手工单联动事件
    /// </summary>
    public class BtsPonitReplotEvent
    {
        public Privotec.Core.Period BTSPeriod { get; set; }
    }

    /// <summary>
    /// 分析交易分时手工单联动事件
    /// </summary>
    public class HistoryTrendBtsPonitReplotEvent
    {
        public System.DateTime DisplayTime { get; set; }
    }

    /// <summary>
    /// 委单在走势图上刷新
    /// </summary>
    public class EntrustReplotEvent
    {
        /// <summary>
        /// 价格
        /// </summary>
        public double Price { get; set; }
    }

    /// <summary>
    /// 条件单在分时图、k线图刷新
    /// </summary>
    public class ConditionOrderReplotEvent
    {

    }

    /// <summary>
    /// 禁止申报（价格笼子）功能下单提交限价单和条件单计算禁止申报价格和盘口是否实时刷新
    /// </summary>
    public class PriceCageReplotEvent
    {

    }

    /// <summary>
    /// 简单的Model，只允许是简单的属性字段。
    /// </summary>
    public class DynamicParameterBase
    {

        /// <summary>
        /// 获取当前类型的属性
        /// </summary>
        /// <param name="strValue"></param>
        /// <param name="strType"></param>
        /// <returns></returns>
        public object GetValue(string strValue, string strType)
        {
            // Type names match exactly and case-sensitively: ("3.5", "double") returns a boxed 3.5
            // and ("7", "int") a boxed 7, while "Int32" or "float" reaches the default and throws
            // NotSupportedException. Number parsing follows the current culture.
            switch (strType)
            {
                case "string":
                    return strValue;
                case "double":
                    return Convert.ToDouble(strValue);
                case "int":
                    return Convert.ToInt32(strValue);
                case "uint":
                    return Convert.ToUInt32(strValue);
                case "bool":
                    // Accepts "true" or "false" in any letter case, with surrounding whitespace
                    // allowed; other text throws FormatException.
                    return Convert.ToBoolean(strValue);
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Inverse of GetValue over the same five type names; any other name throws
        /// NotSupportedException.
        /// </summary>
        public string SetValue(object value, string strType)
        {
            switch (strType)
            {
                case "string":
                case "double":
                case "int":
                case "uint":
                    // The dynamic call binds ToString to the runtime type of value and does not
                    // compare it with strType, so an int 3 passed with "double" is written as "3".
                    // Numbers format with the current culture, matching how GetValue parses them.
                    return ((dynamic)value).ToString();
                case "bool":
                    // Writes lowercase text, whereas bool.ToString would give "True" or "False";
                    // GetValue reads either form back.
                    return ((dynamic)value ? "true" : "false");
                default:
                    throw new NotSupportedException();
            }
        }
    }

    public class HttpsJson
    {
        /// <summary>
        /// 是否启用HTTPS
        /// </summary>
        public bool UseHttps { get; set; } = true;
        /// <summary>
        /// No initializer, so the list stays null until assigned, while UseHttps starts as true.
        /// </summary>
        public List<string> DomainFilter { get; set; }
    }

    /// <summary>
    /// Holds the same UseHttps default as HttpsJson but has no domain list.
    /// </summary>
    public class HttpsUserJson
    {
        /// <summary>
        /// 是否启用HTTPS
        /// </summary>
        public bool UseHttps { get; set; } = true;
    }

    /// <summary>
    /// 基础设置
    /// </summary>
    public class BaseSet
    {
        /// <summary>
        /// 列表滚动方式（一屏、单行）
        /// </summary>
        public ListScrollType ListScrollType { get; set; } = ListScrollType.OneScreen;

        /// <summary>
        /// 启动时最小化隐藏到任务栏
        /// </summary>
        public bool MinHide { get; set; }

        /// <summary>
        /// 新增自选股位置
        /// </summary>
        public AddStockDirectionType AddStockDirectionType { get; set; }

        /// <summary>
        /// 老键盘向下翻页循环播放
        /// </summary>
        public bool LoopPage { get; set; }

        /// <summary>
        /// 老键盘老板键设置
        /// </summary>
        public BossKeyConfig BossKeyConfig
        {
            // The initializer gives each new BaseSet its own BossKeyConfig, so a fresh object
            // reads the boss key as enabled with "ALT + Z".
            get;
            set;
        } = new BossKeyConfig() ;

        /// <summary>
        /// 涨跌模式设置
        /// </summary>
        public string RaiseFallMode { get; set; }  = "ColorRedRiseGreenFallMode";
    }

    /// <summary>
    /// 本客户端上的系统设置
    /// </summary>
    public class LocalBaseSet
    {
        /// <summary>
        /// 是否在本设备上启用HSL2.0的权限设置。
        /// </summary>
        public bool UseHSL2PermissionOnThisDevice { get; set; } = true;
    }



    /// <summary>
    /// 老板键配置
    /// </summary>
    public class BossKeyConfig : Privotec.Context.Misc.IBossKeyConfig
    {

        /// <summary>
        /// 老板键使能
        /// </summary>
        public bool BossKeyEnable { get; set; } = true;

        /// <summary>
        /// 老板键快捷键
        /// </summary>
        public String BossKeyValue { get; set; } = "ALT + Z";

        /// <summary>
        /// Has no initializer, so it starts false while the other two members start enabled and set
        /// to "ALT + Z".
        /// </summary>
        public bool BossKeyHideDialog { get; set; }
    }


    /// <summary>
    /// 列表操作（监测配置页里的高亮）
    /// </summary>
    public class ListOperation
    {
        /// <summary>
        /// 涨幅比较
        /// </summary>
        public ListOperationItem RiseListOperationItem { get; set; } = new ListOperationItem() { CompareValue = 5 };

        /// <summary>   
        /// 涨速操作
        /// </summary>
        public ListOperationItem RiseSpeedListOperationItem { get; set; } = new ListOperationItem();

        /// <summary>   
        /// 量比操作
        /// </summary>
        public ListOperationItem VolumeRatioListOperationItem { get; set; } = new ListOperationItem();

        /// <summary>   
        /// 换手率操作
        /// </summary>
        public ListOperationItem ChangeHandsListOperationItem { get; set; } = new ListOperationItem() { CompareValue = 5 };
    }

    /// <summary>
    /// 列表操作子项 （监测配置页里的高亮）
    /// </summary>
    public class ListOperationItem : Privotec.Context.Misc.IListOperationItem
    {
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// 图标颜色
        /// </summary>
        public String BrushKey { get; set; }  = Privotec.UI.BrushKeys.Pink8;
        /// <summary>
        /// 比较值
        /// </summary>
        public double CompareValue { get; set; } = 1;

        /// <summary>
        /// Keeps the initializer values: disabled, Pink8 brush and compare value 1; ListOperation
        /// overrides CompareValue to 5 for RiseListOperationItem and ChangeHandsListOperationItem.
        /// </summary>
        public ListOperationItem()
        {
        }

        /// <summary>
        /// Copies all three values from item, replacing the initializer defaults; item is
        /// dereferenced directly, so null throws NullReferenceException.
        /// </summary>
        public ListOperationItem(Privotec.Context.Misc.IListOperationItem item)
        {
            this.IsEnabled = item.IsEnabled;
            this.BrushKey = item.BrushKey;
            this.CompareValue = item.CompareValue;
        }
    }
    
}
