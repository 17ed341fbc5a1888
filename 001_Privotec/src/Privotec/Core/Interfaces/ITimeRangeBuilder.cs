using System;
using Privotec.Core.Interfaces.Model;

namespace Privotec.Core.Interfaces
{
    public interface ITimeRangeBuilder
    {
        ITimeRangeBuilder To(DateTime timeStamp);

        ITimeRangeBuilder To(long timeStamp);

        ITimeRangeBuilder ToLatest();

        ITimeRangeBuilder FromEarliest();

        ITimeRangeBuilder From(long timeStamp);

        ITimeRangeBuilder From(DateTime timeStamp);

        ITimeRangeBuilder FromOffSet(uint offsetDuration);

        ITimeRangeBuilder OnTradeDate(uint tradeDate);

        ITimeRangeBuilder OnTradeDate(DateTime tradeDate);

        ITimeRangeBuilder OnToday();

        IBaseTimeRange Build();
    }
}
