/*
 * Declares the Fuyao data API fields, each with a numeric id, a name equal to its member name, and
 * the API index id. The ids run from 900001 to 900022, one per field in declaration order. The
 * index id, not the numeric id, is what the API knows. A new field needs an id not used here, such
 * as 900023, and its own index id.
 */
using Privotec.Core;

namespace Privotec.DataModel.Business
{
    /// <summary>
    /// The fields of the Fuyao data API by index id. Their field ids only key them apart (the API
    /// names a field by its index id).
    /// </summary>
    public static class DataApiFields
    {
        /// <summary>
        /// The third argument is the snake-case index id; open_price is OpenPrice written in lower
        /// case with underscores between its words.
        /// </summary>
        public static readonly DataApiField OpenPrice = new DataApiField(900001, "OpenPrice", "open_price");
        public static readonly DataApiField HighPrice = new DataApiField(900002, "HighPrice", "high_price");
        public static readonly DataApiField LowPrice = new DataApiField(900003, "LowPrice", "low_price");
        public static readonly DataApiField ClosePrice = new DataApiField(900004, "ClosePrice", "close_price");
        public static readonly DataApiField Volume = new DataApiField(900005, "Volume", "volume");
        public static readonly DataApiField Turnover = new DataApiField(900006, "Turnover", "turnover");
        public static readonly DataApiField PriceChangeRatio = new DataApiField(900007, "PriceChangeRatio", "price_change_ratio");
        public static readonly DataApiField TurnoverRatio = new DataApiField(900008, "TurnoverRatio", "turnover_ratio");
        /// <summary>
        /// TurnoverRatio and TurnoverRatioReal are separate fields with ids 900008 and 900009 and
        /// index ids turnover_ratio and turnover_ratio_real.
        /// </summary>
        public static readonly DataApiField TurnoverRatioReal = new DataApiField(900009, "TurnoverRatioReal", "turnover_ratio_real");
        public static readonly DataApiField PriceAmplitudeRatio = new DataApiField(900010, "PriceAmplitudeRatio", "price_amplitude_ratio");
        public static readonly DataApiField VolumeRatio = new DataApiField(900011, "VolumeRatio", "volume_ratio");
        public static readonly DataApiField TotalMarketValue = new DataApiField(900012, "TotalMarketValue", "total_market_value");
        public static readonly DataApiField FlowMarketValue = new DataApiField(900013, "FlowMarketValue", "flow_market_value");
        public static readonly DataApiField BoardsUpForDays = new DataApiField(900014, "BoardsUpForDays", "boards_up_for_days");
        public static readonly DataApiField MainNetInflow = new DataApiField(900015, "MainNetInflow", "main_net_inflow");
        public static readonly DataApiField RiseCount = new DataApiField(900016, "RiseCount", "rise_count");
        public static readonly DataApiField FallCount = new DataApiField(900017, "FallCount", "fall_count");
        public static readonly DataApiField LimitUpNum = new DataApiField(900018, "LimitUpNum", "limit_up_num");
        public static readonly DataApiField DividendRatio = new DataApiField(900019, "DividendRatio", "dividend_ratio");
        /// <summary>
        /// The 5-, 10- and 20-day change ratios take ids 900020 to 900022. Their index ids add _5d,
        /// _10d and _20d to price_change_ratio.
        /// </summary>
        public static readonly DataApiField PriceChangeRatio5D = new DataApiField(900020, "PriceChangeRatio5D", "price_change_ratio_5d");
        public static readonly DataApiField PriceChangeRatio10D = new DataApiField(900021, "PriceChangeRatio10D", "price_change_ratio_10d");
        public static readonly DataApiField PriceChangeRatio20D = new DataApiField(900022, "PriceChangeRatio20D", "price_change_ratio_20d");
    }
}
