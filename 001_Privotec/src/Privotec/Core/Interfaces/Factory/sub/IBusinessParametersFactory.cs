/*
 * Builds trade-date query parameters from a date; next and prev default to 10 when omitted.
 */
using System;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces.Factory.sub
{
    public interface IBusinessParametersFactory
    {
        IQueryTradeDateParameters CreateTradeDateParameters(DateTime tradeDate, long next = 10, long prev = 10);
    }
}
