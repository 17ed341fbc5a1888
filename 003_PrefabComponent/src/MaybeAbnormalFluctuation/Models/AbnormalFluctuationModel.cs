using System.ComponentModel;
using Privotec.Core;
using Privotec.Table.Core.Table.DataBase.Cells;

namespace MaybeAbnormalFluctuation.Models
{
    /// <summary>
    /// One row of the abnormal-fluctuation table; DisplayName gives the column header, DataOnly
    /// properties are read by the cells but shown as no column of their own.
    /// </summary>
    public class AbnormalFluctuationModel
    {
        [DisplayName("日期")]
        public string Date { get; set; }

        [DataOnly]
        public string Market { get; set; }

        [DisplayName("代码")]
        public string SecurityCode { get; set; }

        [DisplayName("名称")]
        public string SecurityName { get; set; }

        /// <summary>
        /// Price change as a fraction (0.0523 is 5.23 %).
        /// </summary>
        [DisplayName("涨幅")]
        public double PriceChangeRatio { get; set; }

        /// <summary>
        /// The closing change (a fraction) at which the rule would trigger.
        /// </summary>
        [DisplayName("触发条件")]
        public double PriceChangeRatioTrigger { get; set; }

        /// <summary>
        /// Deviation of the price change as a fraction (0.0523 is 5.23 %).
        /// </summary>
        [DisplayName("偏离值")]
        public double RatioDeviation { get; set; }

        /// <summary>
        /// Number of days the deviation is counted over.
        /// </summary>
        [DataOnly]
        public double DayDeviation { get; set; }

        [DisplayName("是否触发")]
        public bool IsRuleTriggered { get; set; }

        [DisplayName("触发规则")]
        public string RuleDescription { get; set; }

        /// <summary>
        /// The text of a trigger rule id. The repo holds no table of the rules' texts, so the id
        /// itself is shown.
        /// </summary>
        public static string GetTriggerRule(int ruleId)
        {
            return ruleId.ToString();
        }

        public Security ToSecurity()
        {
            return new Security(Market, SecurityCode);
        }
    }
}
