namespace Privotec.Core
{
    /// <summary>
    /// The markets that the code names. The old ids are those the code shows (16 with 1A0001,
    /// 32 with 399001).
    /// </summary>
    public static class Markets
    {
        public static readonly Market ShanghaiIndex = Market.Register("USHI", 16);
        public static readonly Market ShenzhenIndex = Market.Register("USZI", 32);
        public static readonly Market ShanghaiStockA = Market.Register("USHA");
        public static readonly Market ShenzhenStockA = Market.Register("USZA");
        public static readonly Market HongkongIndex = Market.Register("UHKI");

        // Markets the start part names; the code shows no market code or old id for them, so each is
        // registered under its own member name.
        public static readonly Market NewThreeBoardA = Market.Register("NewThreeBoardA");
        public static readonly Market NewThreeBoardT = Market.Register("NewThreeBoardT");
        public static readonly Market NewThreeBoardB = Market.Register("NewThreeBoardB");
        public static readonly Market NewThreeBoardIndex = Market.Register("NewThreeBoardIndex");
        public static readonly Market foreign_exchange = Market.Register("foreign_exchange");
        public static readonly Market ZhengZhouFutures = Market.Register("ZhengZhouFutures");
        public static readonly Market ForeignFutures = Market.Register("ForeignFutures");
        public static readonly Market PreciousMetal = Market.Register("PreciousMetal");
        public static readonly Market DaLianFutures = Market.Register("DaLianFutures");
        public static readonly Market ShangHaiFutures = Market.Register("ShangHaiFutures");
        public static readonly Market UsaIndex = Market.Register("UsaIndex");
        public static readonly Market IndexFuture = Market.Register("IndexFuture");
        public static readonly Market ThsIndex = Market.Register("ThsIndex");
        public static readonly Market ShanghaiFund = Market.Register("ShanghaiFund");
        public static readonly Market ShenzhenFund = Market.Register("ShenzhenFund");
        public static readonly Market ShanghaiRisk = Market.Register("ShanghaiRisk");
        public static readonly Market ThsTreeIndustry = Market.Register("ThsTreeIndustry");

        // Markets the code names by their market code.
        public static readonly Market UCTF = Market.Register("UCTF");
        public static readonly Market UNXF = Market.Register("UNXF");
        public static readonly Market UCXF = Market.Register("UCXF");
        public static readonly Market UMEF = Market.Register("UMEF");
        public static readonly Market USTM = Market.Register("USTM");
        public static readonly Market USKI = Market.Register("USKI");
        public static readonly Market UZKI = Market.Register("UZKI");
        public static readonly Market UZZI = Market.Register("UZZI");

        /// <summary>
        /// An explicit static constructor: the type is then initialised on the first call of
        /// EnsureRegistered, not only on the first read of a field, so the markets above are
        /// registered before any lookup.
        /// </summary>
        static Markets()
        {
        }

        internal static void EnsureRegistered()
        {
        }
    }
}
