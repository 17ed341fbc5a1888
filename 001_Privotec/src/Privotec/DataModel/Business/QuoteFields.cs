/*
 * Declares the named quote fields once each and passes every one to DataModelConstants.Register as
 * the class initialises, keeping what that call returns. QuoteField equality and hashing use only
 * the field id, so each id here must stay unique: two fields with one id would meet as the same
 * dictionary key. Static initialisers run from top to bottom, so a field that reads another, as
 * close reads latest, must stay below it.
 */
using Privotec.Core;
using Privotec.Core.Data;

namespace Privotec.DataModel.Business
{
    /// <summary>
    /// The quote fields that the code names. Their ids key the values that the host sends; "close"
    /// is the same field as "latest" (the last price).
    /// </summary>
    public static class QuoteFields
    {
        /// <summary>
        /// Id 10. A QuoteField built from a reply as new QuoteField(10, ...) equals this one and
        /// finds the same dictionary entry, whatever name or data type it carries.
        /// </summary>
        public static readonly QuoteField latest = Register(new QuoteField(10, "latest", FieldDataType.Double, TradeClass.Realtime));
        /// <summary>
        /// Every field in this class uses TradeClass.Realtime; none is Cash.
        /// </summary>
        public static readonly QuoteField open = Register(new QuoteField(7, "open", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField high = Register(new QuoteField(8, "high", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField low = Register(new QuoteField(9, "low", FieldDataType.Double, TradeClass.Realtime));
        /// <summary>
        /// Not a new field: close holds the very object of latest, so it has id 10 and the name
        /// latest, and ToString on close gives "latest". Moved above latest, it would read null.
        /// </summary>
        public static readonly QuoteField close = latest;
        /// <summary>
        /// The ids 6 to 10 hold prev_close, open, high, low and latest.
        /// </summary>
        public static readonly QuoteField prev_close = Register(new QuoteField(6, "prev_close", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField transaction_volume = Register(new QuoteField(13, "transaction_volume", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField transaction_amount = Register(new QuoteField(19, "transaction_amount", FieldDataType.Double, TradeClass.Realtime));
        /// <summary>
        /// These ids go through the int constructor, which casts to uint. All the ids here are
        /// positive and keep their value, while -1 would become 4294967295.
        /// </summary>
        public static readonly QuoteField rise_percentage = Register(new QuoteField(199112, "rise_percentage", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField turnover_rate = Register(new QuoteField(1968584, "turnover_rate", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField real_turnover_rate = Register(new QuoteField(1968585, "real_turnover_rate", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField amplitude = Register(new QuoteField(526792, "amplitude", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField volume_ratio = Register(new QuoteField(1771976, "volume_ratio", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField market_capitalization = Register(new QuoteField(3541450, "market_capitalization", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField LTSZ = Register(new QuoteField(3475914, "LTSZ", FieldDataType.Double, TradeClass.Realtime));
        /// <summary>
        /// One of four text fields, with full_code, industry and stop_brand, whose DataType is
        /// String; every other field here is Double.
        /// </summary>
        public static readonly QuoteField security_name = Register(new QuoteField(55, "security_name", FieldDataType.String, TradeClass.Realtime));
        public static readonly QuoteField full_code = Register(new QuoteField(5, "full_code", FieldDataType.String, TradeClass.Realtime));
        public static readonly QuoteField industry = Register(new QuoteField(1002, "industry", FieldDataType.String, TradeClass.Realtime));
        public static readonly QuoteField price_earnings_ttm = Register(new QuoteField(2034120, "price_earnings_ttm", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField price_to_book_ratio = Register(new QuoteField(1149395, "price_to_book_ratio", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField net_assets_per_share = Register(new QuoteField(1005, "net_assets_per_share", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField jzcsyl = Register(new QuoteField(1006, "jzcsyl", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField rise_per_five_minutes = Register(new QuoteField(48, "rise_per_five_minutes", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField upperlim = Register(new QuoteField(69, "upperlim", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField lowerlim = Register(new QuoteField(70, "lowerlim", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField bid_price_1 = Register(new QuoteField(24, "bid_price_1", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField ask_price_1 = Register(new QuoteField(30, "ask_price_1", FieldDataType.Double, TradeClass.Realtime));
        /// <summary>
        /// The ids 1007 to 1025 go one per field in declaration order, from m_nflag to stop_brand.
        /// A field added in this run needs an id not used anywhere in the class.
        /// </summary>
        public static readonly QuoteField m_nflag = Register(new QuoteField(1007, "m_nflag", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField RiseLimitState = Register(new QuoteField(1008, "RiseLimitState", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField RiseLimitType = Register(new QuoteField(1009, "RiseLimitType", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField DDE = Register(new QuoteField(1010, "DDE", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField DDE_MONEY = Register(new QuoteField(1011, "DDE_MONEY", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField NCZJ = Register(new QuoteField(1012, "NCZJ", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField JLL = Register(new QuoteField(1013, "JLL", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField MLL = Register(new QuoteField(1014, "MLL", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField ZPJJL = Register(new QuoteField(1015, "ZPJJL", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField JJZF = Register(new QuoteField(1016, "JJZF", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField JFZL = Register(new QuoteField(1017, "JFZL", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField PMGXL = Register(new QuoteField(1018, "PMGXL", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField rise_count = Register(new QuoteField(1019, "rise_count", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField fall_count = Register(new QuoteField(1020, "fall_count", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField rise_limit_count = Register(new QuoteField(1021, "rise_limit_count", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField ZHANGDIFU_5D = Register(new QuoteField(1022, "ZHANGDIFU_5D", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField ZHANGDIFU_10D = Register(new QuoteField(1023, "ZHANGDIFU_10D", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField ZHANGDIFU_20D = Register(new QuoteField(1024, "ZHANGDIFU_20D", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField stop_brand = Register(new QuoteField(1025, "stop_brand", FieldDataType.String, TradeClass.Realtime));
        /// <summary>
        /// The four buy fields take ids 1031 to 1034 and the four sell fields take 1041 to 1044. In
        /// each, the last digit matches the number at the end of the name.
        /// </summary>
        public static readonly QuoteField BIGBUYMONEY1 = Register(new QuoteField(1031, "BIGBUYMONEY1", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField BIGBUYMONEY2 = Register(new QuoteField(1032, "BIGBUYMONEY2", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField BIGBUYMONEY3 = Register(new QuoteField(1033, "BIGBUYMONEY3", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField BIGBUYMONEY4 = Register(new QuoteField(1034, "BIGBUYMONEY4", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField BIGSELLMONEY1 = Register(new QuoteField(1041, "BIGSELLMONEY1", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField BIGSELLMONEY2 = Register(new QuoteField(1042, "BIGSELLMONEY2", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField BIGSELLMONEY3 = Register(new QuoteField(1043, "BIGSELLMONEY3", FieldDataType.Double, TradeClass.Realtime));
        public static readonly QuoteField BIGSELLMONEY4 = Register(new QuoteField(1044, "BIGSELLMONEY4", FieldDataType.Double, TradeClass.Realtime));

        /// <summary>
        /// The static field holds the return value of DataModelConstants.Register. So that call,
        /// not the constructor on each line, decides which object the field stores.
        /// </summary>
        private static QuoteField Register(QuoteField field)
        {
            return DataModelConstants.Register(field);
        }

        /// <summary>
        /// An explicit static constructor: the type is then initialised on the first call of
        /// EnsureRegistered, not only on the first read of a field, so the fields above are
        /// registered before any lookup.
        /// </summary>
        static QuoteFields()
        {
        }

        /// <summary>
        /// Internal, so only this assembly can call it. Any call after the first does nothing,
        /// because type initialisation runs only once.
        /// </summary>
        internal static void EnsureRegistered()
        {
        }
    }
}
