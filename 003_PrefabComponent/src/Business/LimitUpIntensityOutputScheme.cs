/*
 * Formats numbers as display text for the IOutputScheme contract, rounding to whole values and
 * showing a dash for NaN.
 */
using PrefabComponent.Interfaces;
using Privotec.Util;

namespace PrefabComponent.Business
{
    public class LimitUpIntensityOutputScheme: IOutputScheme
    {
        public string ConvertEmptyString()
        {
            return "-";
        }

        public string ConvertFloatData(double data)
        {
            if (double.IsNaN(data))
            {
                return ConvertEmptyString();
            }

            // N0 rounds to no decimals and adds group separators for the current culture, so
            // 1234.6 becomes 1,235 under en-US.
            return data.ToString("N0");
        }

        public string ConvertIntegerData(int data)
        {
            return data.ToString("N0");
        }

        public string ConvertPercentageData(double percentage)
        {
            if (double.IsNaN(percentage))
            {
                return ConvertEmptyString();
            }

            // P0 multiplies by 100 and rounds, so 0.256 shows as 26 percent.
            return percentage.ToString("P0");
        }
    }
}
