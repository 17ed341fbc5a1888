using Privotec.Core;

namespace MaybeAbnormalFluctuation.Models
{
    /// <summary>
    /// One row of the abnormal-fluctuation table.
    /// </summary>
    public class AbnormalFluctuationModel
    {
        public string Market { get; set; }

        public string SecurityCode { get; set; }

        /// <summary>
        /// Deviation of the price change as a fraction (0.0523 is 5.23 %).
        /// </summary>
        public double RatioDeviation { get; set; }

        /// <summary>
        /// Number of days the deviation is counted over.
        /// </summary>
        public double DayDeviation { get; set; }

        public Security ToSecurity()
        {
            return new Security(Market, SecurityCode);
        }
    }
}
