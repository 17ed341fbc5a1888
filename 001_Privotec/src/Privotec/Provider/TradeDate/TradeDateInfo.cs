/*
 * Maps the trade-date service's JSON, with its snake_case keys, onto the ITradeDateInfo and
 * ITradeDateData interfaces. When the type is read with System.Text.Json, the converter on Data
 * fills the interface-typed property with a TradeDateData, which could not be created from the
 * interface alone. The nullable StatusCode and IsTradingDay stay null when their keys are absent.
 */
using Privotec.Core.Interfaces.DataAccess.Business;
using System.Text.Json.Serialization;

namespace Privotec.Provider.TradeDate
{
    class TradeDateInfo : ITradeDateInfo
    {
        [JsonConverter(typeof(CustomInterfaceConverter<ITradeDateData, TradeDateData>))]
        [JsonPropertyName("data")]
        public ITradeDateData Data { get; set; }

        [JsonPropertyName("status_code")]
        public int? StatusCode { get; set; }

        [JsonPropertyName("status_msg")]
        public string StatusMsg { get; set; }

    }
    public class TradeDateData : ITradeDateData
    {
        [JsonPropertyName("next_dates")]
        public System.Collections.Generic.List<string> NextDates { get; set; }

        [JsonPropertyName("prev_dates")]
        public System.Collections.Generic.List<string> PrevDates { get; set; }

        [JsonPropertyName("is_tradingday")]
        public bool? IsTradingDay { get; set; }

        [JsonPropertyName("trade_date")]
        public string TradeDate { get; set; }
    }
}
