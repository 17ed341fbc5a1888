/*
 * Turns nullable numbers into display strings for the forecast views, returning "--" for null and
 * choosing unit and decimal places by magnitude.
 */
using System;

namespace PrefabComponent.Business.PerformanceForcast.Utils
{
    /// <summary>
    /// 业绩预告格式化工具类
    /// </summary>
    public static class PerformanceFormatters
    {
        /// <summary>
        /// 格式化金额（元转亿/万单位）
        /// </summary>
        public static string FormatAmount(double? value)
        {
            if (!value.HasValue)
                return "--";

            double v = Math.Abs(value.Value);
            string sign = value.Value < 0 ? "-" : "";

            // Tiers are tested from largest down on the absolute value, and the sign is prefixed
            // afterwards: -123456789 gives v 123456789, which passes the 100000000 test, divides
            // to 1.23456789 and prints as -1.235亿, while 25000 prints as 2.500万.
            if (v >= 1000000000)
            {
                // 10亿及以上
                double yi = v / 100000000.0;
                return $"{sign}{yi:F2}亿";
            }
            else if (v >= 100000000)
            {
                // 1亿-10亿级别
                double yi = v / 100000000.0;
                return $"{sign}{yi:F3}亿";
            }
            else if (v >= 10000000)
            {
                // 1000万-1亿级别
                double wan = v / 10000.0;
                return $"{sign}{wan:F0}万";
            }
            else if (v >= 1000000)
            {
                // 100万-1000万级别
                double wan = v / 10000.0;
                return $"{sign}{wan:F1}万";
            }
            else if (v >= 100000)
            {
                // 10万-100万级别
                double wan = v / 10000.0;
                return $"{sign}{wan:F2}万";
            }
            else if (v >= 10000)
            {
                // 1万-10万级别
                double wan = v / 10000.0;
                return $"{sign}{wan:F3}万";
            }
            else
            {
                // 小于1万
                return $"{sign}{v:F2}";
            }
        }

        /// <summary>
        /// 格式化百分比
        /// </summary>
        public static string FormatPercentage(double? value)
        {
            if (!value.HasValue)
                return "--";

            // The value is printed as given, not multiplied by 100, so 5.5 becomes 5.50%; F
            // formats use the current culture's decimal separator.
            return $"{value.Value:F2}%";
        }
    }
}
