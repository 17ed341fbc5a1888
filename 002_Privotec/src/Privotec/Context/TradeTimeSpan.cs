using System;

namespace Privotec.Context
{
    /// <summary>
    /// One trading span, from start to end.
    /// </summary>
    public class TradeTimeSpan
    {
        public TradeTimeSpan(DateTime start, DateTime end)
        {
            Start = start;
            End = end;
        }

        public DateTime Start { get; }

        public DateTime End { get; }
    }
}
