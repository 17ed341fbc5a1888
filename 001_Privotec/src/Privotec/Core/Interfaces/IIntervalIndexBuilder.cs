/*
 * Fluent builder of an IntervalIndex: each Add call returns the builder for chaining, and Build
 * gives the finished index.
 */
using System.Collections.Generic;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces
{
    public interface IIntervalIndexBuilder
    {
        IIntervalIndexBuilder AddIntervalSecurity(Security security);

        IIntervalIndexBuilder AddIntervalIndexinfo(string index_id, Dictionary<string, object> attributes = null);

        IntervalIndex Build();
    }
}
