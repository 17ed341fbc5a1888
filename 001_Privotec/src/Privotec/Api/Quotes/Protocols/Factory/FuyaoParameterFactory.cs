/*
 * Packs caller arguments into the concrete request models that FuyaoDataProvider recognises and
 * serializes by their own type. Lists and selector objects are stored by reference, not copied, so
 * changing a list after the call also changes the request.
 */
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.DataAccess.Business;
using System.Collections.Generic;

namespace Privotec.Api.Quotes.Protocols.Factory
{
    internal class FuyaoParameterFactory : IFuyaoParameterFactory
    {
        /// <summary>
        /// Page info, sort and filters that are omitted stay null in the model.
        /// </summary>
        public IQueryFuyaoSpecificParameters CreateSpecificParameters(SpecificCodeSelectors codeSelectors, List<SpecificIndexes> Indexes,
            SpecificPageInfo PageInfo = null, List<SpecificSort> Sort = null, SpecificFilters Filters = null)
        {
            return new RequestSpecificDataModel()
            {
                CodeSelectors = codeSelectors,
                Indexes = Indexes,
                PageInfo = PageInfo,
                Sort = Sort,
                Filters = Filters
            };
        }
        public IQueryFuyaoIntervalParameters CreateIntervalParameters(IntervalTimeRange TimeRange, List<IntervalIndex> Indexes)
        {
            return new RequestIntervalDataModel()
            {
                TimeRange = TimeRange,
                Indexes = Indexes
            };
        }

    }
}
