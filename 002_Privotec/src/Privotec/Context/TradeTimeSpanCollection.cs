using System.Collections.Generic;

namespace Privotec.Context
{
    /// <summary>
    /// The trading spans of a day.
    /// </summary>
    public class TradeTimeSpanCollection : List<TradeTimeSpan>
    {
    }
}
