namespace Privotec.Core.Interfaces
{
    public interface IBuildersFactory
    {
        ITimeRangeBuilder CreateTimeRange();

        IIntervalTimeRangeBuilder CreateIntervalTimeRange();

        IIntervalIndexBuilder CreateIntervalIndex();

        ISpecificIndexesBuilder CreateSpecificIndexes();

        ISpecificPageInfoBuilder CreateSpecificPageInfo();

        ISpecificSortBuilder CreateSpecificSort();

        ISpecificFiltersBuilder CreateSpecificFilters();

        ISpecificCodeSelectorsBuilder CreateSpecificCodeSelectors();
    }
}
