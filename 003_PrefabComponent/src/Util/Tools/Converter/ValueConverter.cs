using Privotec.Core;
using System;

namespace PrefabComponent.Util.Tools.Converter
{
    /// <summary>
    /// 转换器
    /// </summary>
    public class ValueConverter
    {
        /// <summary>
        /// 转换涨幅显示<br/>
        /// 通常表格显示 保留2位小数 有正负记录
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ConvertPercentageValueForQuote(double value)
        {
            var re = string.Empty;
            // Only positive values get a plus sign; negatives carry their own minus and zero shows
            // unsigned, so 1.234 gives "+1.23%".
            if (value > 0)
            {
                re = "+";
            }
            // The value is already a percentage and is not multiplied by 100.
            return re + value.ToString("0.00") + "%";
        }

        /// <summary>
        /// 转换无效值显示<br/>
        /// 通常表格显示 无效值转换为-显示
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string InvalidValue(string value)
        {
            // Both null and empty count as invalid.
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }
            else
            {
                return "-";
            }
        }

    }
}
