/*
 * Carries a nullable date list plus a current and a start date as settable properties.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace PrefabComponent.Util.TradeTime;

internal class TradeTimeData
{
    public List<DateTime>? DateTimes { get; set; } // 包含DateTime对象的列表，可以为null

    public DateTime CurrentDate { get; set; } // 当前日期

    public DateTime StartDate { get; set; } // Start date
}
