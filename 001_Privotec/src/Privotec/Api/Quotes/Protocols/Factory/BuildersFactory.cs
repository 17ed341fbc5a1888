using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.Interface.Factory;

namespace Privotec.Api.Quotes.Protocols.Factory
{
    /// <summary>
    /// Hands out a fresh builder on every call, so callers never share builder state.
    /// </summary>
    internal class BuildersFactory : IBuildersFactory
    {
        public ITimeRangeBuilder CreateTimeRange()
        {
            var timeRange = new TimeRangeBuilder();
            return timeRange;
        }
        public IIntervalTimeRangeBuilder CreateIntervalTimeRange()
        {
            var intervalRange = new IntervalTimeRangeBuilder();
            return intervalRange;
        }

        public IIntervalIndexBuilder CreateIntervalIndex()
        {
            var intervalRange = new IntervalIndexBuilder();
            return intervalRange;
        }

        public ISpecificIndexesBuilder CreateSpecificIndexes()
        {
            var specificIndex = new SpecificIndexesBuilder();
            return specificIndex;
        }
        public ISpecificPageInfoBuilder CreateSpecificPageInfo()
        {
            var specificIndex = new SpecificPageInfoBuilder();
            return specificIndex;
        }
        public ISpecificSortBuilder CreateSpecificSort()
        {
            var specificIndex = new SpecificSortBuilder();
            return specificIndex;
        }
        public ISpecificFiltersBuilder CreateSpecificFilters()
        {
            var specificIndex = new SpecificFiltersBuilder();
            return specificIndex;
        }
        public ISpecificCodeSelectorsBuilder CreateSpecificCodeSelectors()
        {
            var specificIndex = new SpecificCodeSelectorsBuilder();
            return specificIndex;
        }

    }
}
