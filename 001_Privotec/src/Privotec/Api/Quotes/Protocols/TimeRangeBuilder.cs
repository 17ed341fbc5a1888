/*
 * Builds an IBaseTimeRange from a begin and an end, each tagged with how it is expressed: a
 * DateTime converted to a Unix timestamp, a raw Ticks value, or an OffSet. An optional trade date
 * can be added. Build needs both begin and end, and the trade date stays -1 when none is chosen.
 */
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.Model;
using Privotec.Core.Protocols;
using System;

namespace Privotec.Api.Quotes.Protocols
{
    class TimeRangeBuilder : ITimeRangeBuilder
    {
        /// <summary>
        /// -1 means no trade date was chosen, 0 is set by OnToday, and any other value comes from
        /// an OnTradeDate overload.
        /// </summary>
        private Int32 _tradeDate = -1;

        long? _beginTime;
        long? _endTime;
        TimeValueKind _beginTimeValueKind;
        TimeValueKind _endTimeValueKind;

        public ITimeRangeBuilder To(DateTime timeStamp)
        {
            _endTime = PrivotecHelperEx.DateTimeToUnixTimeStamp(timeStamp);
            _endTimeValueKind = TimeValueKind.DateTime;
            return this;
        }

        public ITimeRangeBuilder To(long timeStamp)
        {
            _endTime = timeStamp;
            _endTimeValueKind = TimeValueKind.Ticks;
            return this;
        }

        public ITimeRangeBuilder ToLatest()
        {
            // Zero with the Ticks kind marks the latest end.
            _endTime = 0L;
            _endTimeValueKind = TimeValueKind.Ticks;
            return this;
        }

        public ITimeRangeBuilder FromEarliest()
        {
            // Sets only the value to zero; the begin kind keeps whatever an earlier From call set,
            // or the enum default.
            _beginTime = 0L;
            return this;

        }
        public ITimeRangeBuilder From(long timeStamp)
        {
            _beginTime = timeStamp;
            _beginTimeValueKind = TimeValueKind.Ticks;
            return this;

        }

        public ITimeRangeBuilder From(DateTime timeStamp)
        {
            _beginTime = PrivotecHelperEx.DateTimeToUnixTimeStamp(timeStamp);
            _beginTimeValueKind = TimeValueKind.DateTime;
            return this;
        }

        public ITimeRangeBuilder FromOffSet(UInt32 offsetDuration)
        { 
            // The stored begin is always the negated offset, held in a long so the full unsigned
            // range fits; for example, 30 becomes -30.
            _beginTime = offsetDuration < 0 ? offsetDuration : -(long)offsetDuration;
            _beginTimeValueKind = TimeValueKind.OffSet;
            return this;

        }
 
        public ITimeRangeBuilder OnTradeDate(UInt32 tradeDate)
        {
            this._tradeDate = (Int32)tradeDate;
            return this;
        }

        public ITimeRangeBuilder OnTradeDate(DateTime tradeDate)
        {
            // Packs the date as eight digits, year then month then day: year times 10000, plus
            // month times 100, plus day.
            _tradeDate = tradeDate.Year * 10000 + tradeDate.Month * 100 + tradeDate.Day;
            return this;
        }
        public ITimeRangeBuilder OnToday()
        {
            _tradeDate = 0;
            return this;
        }
        public IBaseTimeRange Build()
        {
            // Throws InvalidOperationException unless both begin and end were set by some From and
            // To call; the trade date is optional.
            if (!_beginTime.HasValue || !_endTime.HasValue) throw new InvalidOperationException("BeginTime and EndTime must be set.");
            return new BaseTimeRange
            {
                BeginTime = _beginTime.Value,
                EndTime = _endTime.Value,
                TradeDate = _tradeDate,
                BeginTimeKind = _beginTimeValueKind,
                EndTimeKind = _endTimeValueKind
            };
        }

    }
}
