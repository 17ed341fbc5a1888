/*
 * The nested reply for a stock's interpretation query, decoded by QueryInterpretAsync.
 * InterpretResponse holds a reason and error code around an InterpretResultData, which adds its
 * own status fields around InterpretData. InterpretData carries market, symbol and an
 * InterpretCorpData with industry figures, rank and business text. InterpretCorpData also lists
 * related concepts, each with a name and a reason.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.HotTheme.Model
{
    /// <summary>
    /// 返回数据模型
    /// </summary>
    public class InterpretResponse
    {
        [JsonPropertyName("reason")]
        public string Reason { get; set; }
        /// <summary>
        /// Success is reported at two levels: ErrorCode on this outer object and StatusCode inside
        /// Result.
        /// </summary>
        [JsonPropertyName("result")]
        public InterpretResultData Result { get; set; }
        [JsonPropertyName("error_code")]
        public int ErrorCode { get; set; }
    }

    /// <summary>
    /// 数据模型
    /// </summary>
    public class InterpretResultData
    {
        [JsonPropertyName("status_code")]
        public int StatusCode { get; set; }
        [JsonPropertyName("status_msg")]
        public string StatusMsg { get; set; }
        [JsonPropertyName("data")]
        public InterpretData Data { get; set; }
    }

    /// <summary>
    /// 实时解读数据
    /// </summary>
    public class InterpretData
    {
        [JsonPropertyName("market")]
        public string Market { get; set; }
        [JsonPropertyName("symbol")]
        public string Symbol { get; set; }
        [JsonPropertyName("corp")]
        public InterpretCorpData Corp { get; set; }
    }

    public class InterpretCorpData
    {
        [JsonPropertyName("industry_name")]
        public string IndustryName { get; set; }
        [JsonPropertyName("industry_code")]
        public string IndustryCode { get; set; }
        /// <summary>
        /// These numbers are not nullable, so a field absent from the reply is left at 0 rather
        /// than marked missing.
        /// </summary>
        [JsonPropertyName("indu_circule_market_value")]
        public double IndustryCirculeMarketValue { get; set; }
        [JsonPropertyName("rank")]
        public int Rank { get; set; }
        [JsonPropertyName("indu_turnover_ratio")]
        public double IndustryTurnoverRatio { get; set; }
        [JsonPropertyName("indu_raise_avg")]
        public double IndustryRaiseavg { get; set; }
        [JsonPropertyName("indu_main_net_inflow")]
        public double IndustryMainNetInflow { get; set; }
        [JsonPropertyName("indu_main_net_inflow_rate")]
        public double IndustryMainNetInflowRate { get; set; }
        /// <summary>
        /// This defaults to an empty list, so a reply lacking concept_list still enumerates as zero
        /// items.
        /// </summary>
        [JsonPropertyName("concept_list")]
        public List<InterpretConceptData> ConceptList { get; set; } = new();
        [JsonPropertyName("optimal_business")]
        public string OptimalBusiness { get; set; }
        [JsonPropertyName("business")]
        public string Business { get; set; }
    }

    /// <summary>
    /// 相关概念数据
    /// </summary>
    public class InterpretConceptData
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }
        [JsonPropertyName("reason")]
        public string Reason { get; set; }
    }
}
