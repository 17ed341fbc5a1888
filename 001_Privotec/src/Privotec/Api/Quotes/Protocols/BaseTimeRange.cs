/*
 * A plain settable implementation of IBaseTimeRange holding begin and end values, their value
 * kinds and a trade date; TimeRangeBuilder fills it.
 */
using Privotec.Core.Interfaces.Model;

namespace Privotec.Api.Quotes.Protocols
{
    class BaseTimeRange : IBaseTimeRange
    {
        public long BeginTime { get; set; }
        public long EndTime { get; set; }

        public int TradeDate { get; set; }

        public TimeValueKind BeginTimeKind { get; set; }

        public TimeValueKind EndTimeKind { get; set; }
    }
}
