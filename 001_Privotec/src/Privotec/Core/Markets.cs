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

        /// <summary>
        /// Touching this class runs its static initialisers, so that the markets above are
        /// registered before any lookup.
        /// </summary>
        internal static void EnsureRegistered()
        {
        }
    }
}
