/*
 * From, FromOffSet and To each return the builder for chaining; Build takes the time type and
 * gives the IntervalTimeRange.
 */
using System;
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces
{
    public interface IIntervalTimeRangeBuilder
    {
        IIntervalTimeRangeBuilder To(DateTime timeStamp);

        IIntervalTimeRangeBuilder From(DateTime timeStamp);

        IIntervalTimeRangeBuilder FromOffSet(int offset);

        IntervalTimeRange Build(string timeType);
    }
}
