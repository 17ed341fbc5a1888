/*
 * Trade-date data: following and preceding dates as text, a nullable trading-day flag, and the
 * date.
 */
using System.Collections.Generic;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface ITradeDateData
    {
        List<string> NextDates { get; }

        List<string> PrevDates { get; }

        bool? IsTradingDay { get; }

        string TradeDate { get; }
    }
}
