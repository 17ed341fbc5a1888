/*
 * Builds a SpecificFilters that pairs an index subscript with a single comparison operator.
 */
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.DataAccess.Business;
using System;

namespace Privotec.Api.Quotes.Protocols
{
    class SpecificFiltersBuilder : ISpecificFiltersBuilder
    {
        SpecificOperator _operator { get; set; }
        public ISpecificFiltersBuilder SpecificOperator(string symbol, object value)
        {
            // Each call replaces the stored operator, so only the last call counts.
            _operator = new SpecificOperator
            {
                Value = value,
                Symbol = symbol,
            };
            return this;
        }
        public SpecificFilters Build(Int32 indexSubscript)
        {

            // The operator is null when SpecificOperator was never called.
            return new SpecificFilters
            {
                IndexSubscript = indexSubscript,
                Operator = _operator,
            };
        }
    }
}
