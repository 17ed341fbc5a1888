/*
 * Builds Fuyao query parameters: specific ones from code selectors and indexes, with optional
 * paging, sort and filters; interval ones from a time range and indexes.
 */
using System.Collections.Generic;
using Privotec.Core.Interfaces.DataAccess.Business;

namespace Privotec.Core.Interfaces
{
    public interface IFuyaoParameterFactory
    {
        IQueryFuyaoSpecificParameters CreateSpecificParameters(SpecificCodeSelectors codeSelectors, List<SpecificIndexes> Indexes, SpecificPageInfo PageInfo = null, List<SpecificSort> Sort = null, SpecificFilters Filters = null);

        IQueryFuyaoIntervalParameters CreateIntervalParameters(IntervalTimeRange TimeRange, List<IntervalIndex> Indexes);
    }
}
