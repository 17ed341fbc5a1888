using Privotec.Core;

namespace Privotec.DataModel.Business
{
    /// <summary>
    /// Securities that stand for a market, e.g. to ask whether it is trading.
    /// </summary>
    public static class RelatedSecurities
    {
        /// <summary>The Shanghai composite index (1A0001).</summary>
        public static readonly Security ShIndex = Security.FromString(Markets.ShanghaiIndex, "1A0001");

        /// <summary>The Shenzhen component index (399001).</summary>
        public static readonly Security SZIndex = Security.FromString(Markets.ShenzhenIndex, "399001");
    }
}
