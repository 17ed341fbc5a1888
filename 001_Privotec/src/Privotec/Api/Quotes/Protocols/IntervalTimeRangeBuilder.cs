/*
 * Builds an IntervalTimeRange from an optional start, end and offset, plus a time type passed to
 * Build. DateTime bounds are converted to Unix timestamps with PrivotecHelperEx, and all values
 * are passed on as strings.
 */
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.Model;
using Privotec.Core.Protocols;
using System;

namespace Privotec.Api.Quotes.Protocols
{
    class IntervalTimeRangeBuilder : IIntervalTimeRangeBuilder
    {
        private string _timeType;

        long? _start;
        long? _end;
        string _offset;
        public IIntervalTimeRangeBuilder To(DateTime timeStamp)
        {
            // Each call replaces the previous end; From does the same for the start.
            _end = PrivotecHelperEx.DateTimeToUnixTimeStamp(timeStamp);
            return this;
        }

        public IIntervalTimeRangeBuilder From(DateTime timeStamp)
        {
            _start = PrivotecHelperEx.DateTimeToUnixTimeStamp(timeStamp);
            return this;
        }

        public IIntervalTimeRangeBuilder FromOffSet(Int32 offset)
        {
            // Stored as decimal text; for example, -5 becomes "-5".
            _offset = offset.ToString();
            return this;

        }

        public IntervalTimeRange Build(string timeType)
        {
            if (String.IsNullOrEmpty(timeType)) throw new InvalidOperationException("TimeType must be set.");

            // Both branches need a start or an end, so an offset alone is rejected, while a range
            // with only an end still builds.
            if (!string.IsNullOrEmpty(_offset))
            {
                if (!_start.HasValue && !_end.HasValue) throw new InvalidOperationException("Start or End must be set.");
            }
            else if (!_start.HasValue && !_end.HasValue) throw new InvalidOperationException("Start or End must be set.");

            // Unset bounds become null rather than empty strings.
            return new IntervalTimeRange
            {
                TimeType = timeType,
                Start = _start?.ToString(),
                End = _end?.ToString(),
                Offset = _offset,
            };
        }

    }
}
