/*
 * Static conversion helpers: Unix seconds to and from DateTime, a nullable int to double, price
 * and magnitude text for display, and flattening a field-value dictionary to raw objects.
 */
#region

using System;
using System.Collections.Generic;
using Privotec.Core;
using Privotec.Core.DataModel.Business;

#endregion

namespace PrefabComponent.Util.Tools.Helpers;

internal static class PrivotecHelper
{
    /// <summary>
    /// 将 Unix 时间戳转换为 DateTime 对象（UTC时区）。
    /// </summary>
    /// <param name="time_stamp">要转换的 Unix 时间戳。</param>
    /// <returns>转换后的 DateTime 对象。</returns>
    public static DateTime UnixTimeStampToDateTime(long time_stamp)
    {
        // 创建一个表示 UTC 时区的起始时间，这里偏移了8小时以对应东八区
        var startTime = new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
        // 加上给定的时间戳秒数，得到最终的时间
        startTime = startTime.AddSeconds(time_stamp);
        // Kind stays Utc even though the clock is offset, so a stamp of 0 returns 08:00 on the
        // epoch day, marked as UTC.
        return startTime;
    }


    /// <summary>
    /// 将 DateTime 对象转换为 Unix 时间戳（基于UTC时区）
    /// </summary>
    /// <param name="dateTime">要转换的日期时间对象。</param>
    /// <returns>返回对应的 Unix 时间戳，单位为秒。</returns>
    public static long DateTimeToUnixTimeStamp(DateTime dateTime)
    {
        // 初始化 Unix 时间戳的基准点（1970年1月1日0点UTC）
        var startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // 规整化输入的 DateTime 到 UTC 并减去基准时间
        return (long)(dateTime.ToUniversalTime() - startTime).TotalSeconds;
    }


    public static double IntConvertToDouble(int? num)
    {
        if (num != null)
        {
            return (int)num;
        }

        // The NaN returned for null is shown as "--" by GetUsUnit.
        return double.NaN;
    }

    /// <summary>
    /// The sign is dropped, and fewer decimals are used as the size grows: 0.5 gives "0.5000", 3.2
    /// gives "3.200", 12 gives "12.00"; NaN fails both tests and takes the F2 branch.
    /// </summary>
    public static string UsPriceRule(double value)
    {
        value = Math.Abs(value);
        if (value < 1)
            return (value / 1.00).ToString("F4");
        if (value >= 1.00 && value < 5)
            return (value / 1.00).ToString("F3");
        return (value / 1.00).ToString("F2");
    }

    public static string GetUsUnit(double value)
    {
        if (double.IsNaN(value)) return "--";
        var data = Math.Abs(value);
        // The thresholds test the absolute value but divide the signed one, so -2,500,000 gives
        // "-2.50M" and 1500 gives "1.50K".
        if (data > 1000 && data < 1000000) return (value / 1000).ToString("F2") + "K";
        if (data >= 1000000 && data < 1000000000) return (value / 1000000).ToString("F2") + "M";
        if (data >= 1000000000 && data < 1000000000000) return (value / 1000000000).ToString("F2") + "B";
        if (data >= 1000000000000) return (value / 1000000000000).ToString("F2") + "T";
        // Sizes up to 1000 inclusive land here and are truncated toward zero before formatting, so
        // 999.7 gives "999.00".
        return ((int)value).ToString("F2");
    }

    public static Dictionary<Field, object> ConvertToObjectDic(Dictionary<Field, FieldValue> values)
    {
        var dic = new Dictionary<Field, object>();
        // Keeps each key and copies only the value member of its FieldValue; an empty input gives
        // an empty dictionary.
        foreach (var item in values) dic[item.Key] = item.Value.value;
        return dic;
    }
}
