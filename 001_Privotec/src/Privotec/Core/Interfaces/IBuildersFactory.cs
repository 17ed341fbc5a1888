/*
 * Hands out builders for request parts: the interval time range and index, and the specific
 * indexes, paging, sort and code selectors.
 */
namespace Privotec.Core.Interfaces
{
    public interface IBuildersFactory
    {
        IIntervalTimeRangeBuilder CreateIntervalTimeRange();

        IIntervalIndexBuilder CreateIntervalIndex();

        ISpecificIndexesBuilder CreateSpecificIndexes();

        ISpecificPageInfoBuilder CreateSpecificPageInfo();

        ISpecificSortBuilder CreateSpecificSort();

        ISpecificCodeSelectorsBuilder CreateSpecificCodeSelectors();
    }
}
