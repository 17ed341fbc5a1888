/*
 * Turns values into display text: numbers are rounded to whole units with group separators, and an
 * empty value shows as a dash.
 */
using PrefabComponent.Interfaces;

namespace PrefabComponent.Business
{
    public class MarkVolatilityOutputScheme : IOutputScheme
    {
        public string ConvertEmptyString() => "-";

        public string ConvertFloatData(double data) => data.ToString("N0");


        public  string ConvertIntegerData(int data) => data.ToString("N0");


        /// <summary>
        /// NaN gives "--". Positive values get an explicit plus, so 1.234 gives "+1.23%", 0 gives
        /// "0.00%" and -0.5 gives "-0.50%".
        /// </summary>
        public string ConvertPercentageData(double percentage)
        {
            if (double.IsNaN(percentage)) return "--";
            var percentageStr = percentage.ToString("F2");
            if (percentage > 0) percentageStr = "+" + percentageStr;
            return $"{percentageStr}%";
        }
    }
}
