/*
 * Hands out builders for the parts of a data request: time ranges, interval time ranges, interval
 * indexes, and specific indexes, page info, sort, filters and code selectors. Each Create method
 * constructs a new instance on every call. Builders are never shared between callers, so state set
 * on one cannot leak into another.
 */
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.Interface.Factory;

namespace Privotec.Api.Quotes.Protocols.Factory
{
    internal class BuildersFactory : IBuildersFactory
    {
        public ITimeRangeBuilder CreateTimeRange()
        {
            return new TimeRangeBuilder();
        }
        public IIntervalTimeRangeBuilder CreateIntervalTimeRange()
        {
            return new IntervalTimeRangeBuilder();
        }

        public IIntervalIndexBuilder CreateIntervalIndex()
        {
            return new IntervalIndexBuilder();
        }

        public ISpecificIndexesBuilder CreateSpecificIndexes()
        {
            return new SpecificIndexesBuilder();
        }
        public ISpecificPageInfoBuilder CreateSpecificPageInfo()
        {
            return new SpecificPageInfoBuilder();
        }
        public ISpecificSortBuilder CreateSpecificSort()
        {
            return new SpecificSortBuilder();
        }
        public ISpecificFiltersBuilder CreateSpecificFilters()
        {
            return new SpecificFiltersBuilder();
        }
        public ISpecificCodeSelectorsBuilder CreateSpecificCodeSelectors()
        {
            return new SpecificCodeSelectorsBuilder();
        }

    }
}
