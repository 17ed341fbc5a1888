using System;
using System.Collections.Generic;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    /// <summary>
    /// What the limit-up/limit-down statistics are asked for: the market filters and the trade
    /// date.
    /// </summary>
    public interface IQueryLimitUpperParameters
    {
        List<string> Filter { get; }

        DateTimeOffset? Date { get; }
    }
}
