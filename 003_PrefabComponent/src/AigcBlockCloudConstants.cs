using System.Collections.Generic;
using Privotec.Core;
using Privotec.DataModel.Business;

namespace PrefabComponent
{
    /// <summary>
    /// Constants of the block cloud panel. The indicators of its dropdown are the colour choices
    /// of the cloud map (UI/MarketCloudMap.cs): name shown → quote field that colours the tiles.
    /// </summary>
    public static class AigcBlockCloudConstants
    {
        public const string IndexRisePercentage = "涨跌幅";
        public const string IndexMainNetAmount = "主力净额";

        public static readonly Dictionary<string, QuoteField> IndexFields = new()
        {
            { IndexRisePercentage, QuoteFields.rise_percentage },
            { IndexMainNetAmount, QuoteFields.DDE_MONEY }
        };

        public static IEnumerable<string> IndexItems => IndexFields.Keys;
    }
}
