/*
 * Maps JSON records of possible abnormal price fluctuations, read with Newtonsoft attributes, into
 * three shapes: a generic status envelope, a paged list and single records. Each record can then
 * be turned into an AbnormalFluctuationModel for display through ToModelData.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MaybeAbnormalFluctuation.Models
{
    public class ApiResponse<TData>
    {
        [JsonProperty("status_code")]
        public int StatusCode { get; set; }

        [JsonProperty("status_msg")]
        public string? StatusMsg { get; set; }

        /// <summary>
        /// Data is declared nullable, so a response without a "data" key deserializes with Data
        /// left null; check it before use even when StatusCode is set.
        /// </summary>
        [JsonProperty("data")]
        public TData? Data { get; set; }
    }

    public class MaybeAbnormalFluctuationData
    {
        [JsonProperty("hq_code")]
        public string? Code { get; set; }

        [JsonProperty("hq_market")]
        public string? Market { get; set; }

        [JsonProperty("hq_sub_market")]
        public string? SubMarket { get; set; }

        [JsonProperty("security_name")]
        public string? SecurityName { get; set; }

        [JsonProperty("price_change_ratio")]
        public double PriceChangeRatio { get; set; }

        [JsonProperty("trigger_change_ratio")]
        public double TriggerChangeRatio { get; set; }

        [JsonProperty("trigger_rule_id")]
        public int TriggerRuleId { get; set; }

        [JsonProperty("inr_deviation")]
        public double InrDeviation { get; set; }

        [JsonProperty("inr_deviation_days")]
        public double InrDeviationDays { get; set; }

        [JsonProperty("trigger_date")]
        public string? TriggerDate { get; set; }

        /// <summary>
        /// The trigger flag arrives as an integer; ToModelData treats any nonzero value as
        /// triggered, so 1 or 2 become true and only 0 becomes false.
        /// </summary>
        [JsonProperty("is_triggered")]
        public int IsTriggered { get; set; }

        /// <summary>
        /// Market on the result comes from SubMarket (hq_sub_market), not from hq_market. The
        /// numeric TriggerRuleId is passed to AbnormalFluctuationModel.GetTriggerRule, and its
        /// result is stored as RuleDescription.
        /// </summary>
        public AbnormalFluctuationModel ToModelData()
        {
            return new AbnormalFluctuationModel
            {
                Date = TriggerDate,
                Market = SubMarket,
                SecurityCode = Code,
                SecurityName = SecurityName,
                PriceChangeRatio = PriceChangeRatio,
                PriceChangeRatioTrigger = TriggerChangeRatio,
                IsRuleTriggered = IsTriggered != 0,
                RuleDescription = AbnormalFluctuationModel.GetTriggerRule(TriggerRuleId),
                RatioDeviation = InrDeviation,
                DayDeviation = InrDeviationDays
            };
        }
    }

    /// <summary>
    /// Total, Page and Size are kept exactly as sent; nothing here checks that the length of Data
    /// agrees with Size.
    /// </summary>
    public class MaybeAbnormalFluctuationDatas
    {
        [JsonProperty("data")]
        public List<MaybeAbnormalFluctuationData>? Data { get; set; }

        [JsonProperty("total")]
        public int Total { get; set; }

        [JsonProperty("page")]
        public int Page { get; set; }

        [JsonProperty("size")]
        public int Size { get; set; }
    }
}
