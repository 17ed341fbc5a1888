/*
 * Formats quote values as display strings for the performance cards. Empty data becomes a dash,
 * whole numbers and doubles get group separators and no decimals, and percentages get a trailing
 * percent sign.
 */
using PrefabComponent.Interfaces;

namespace PrefabComponent.Business
{
    public class PerformanceOutputScheme : IOutputScheme
    {
        /// <summary>
        /// 格式化为空数据的占位符
        /// </summary>
        /// <returns></returns>
        public string ConvertEmptyString()
        {
            return "-";
        }

        /// <summary>
        /// 格式化浮点数
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string ConvertFloatData(double data)
        {
            // N0 rounds to a whole number and adds the current culture's group separator, so
            // 1234.6 becomes "1,235" under a comma-grouping culture.
            return data.ToString("N0");
        }

        /// <summary>
        /// 格式化整数
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public string ConvertIntegerData(int data)
        {
            return data.ToString("N0");
        }

        /// <summary>
        /// 格式化百分比
        /// </summary>
        /// <param name="percentage"></param>
        /// <returns></returns>
        public string ConvertPercentageData(double percentage)
        {
            var valStr= percentage.ToString("F2");
            // ToString already puts a minus sign on negative values, and zero stays unsigned, so
            // only positive values need a plus. For example, 3.456 gives "+3.46%", -1.2 gives
            // "-1.20%" and 0.001 gives "+0.00%".
            if (percentage > 0)
            {
                valStr = "+" + valStr;
            }
            return valStr + "%";
        }

        public string ConvertPercentageDataWithoutPlus(double percentage)
        {
            // F0 rounds to a whole number and adds no plus sign, so 12.6 gives "13%".
            return percentage.ToString("F0") + "%";
        }

    }
}
