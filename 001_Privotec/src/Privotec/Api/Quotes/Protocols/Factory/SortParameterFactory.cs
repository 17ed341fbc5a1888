/*
 * Builds sort requests over one of three targets: an explicit set of securities, a single linked
 * security, or a block. Each overload fills exactly one of Securities, LinkCode or BlockID and
 * leaves the other two at their defaults. Every overload also sets the sort field, the direction,
 * the start offset and the count.
 */
using Privotec.Core;
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.Model;
using System.Collections.Generic;

namespace Privotec.Api.Quotes.Protocols.Factory
{
    internal class SortParameterFactory : ISortParameterFactory
    {
        public ISortQuoteParmeters Create(IReadOnlyCollection<Security> securities, QuoteField sortField, SortOrder sortDirect, int sortBegin, int sortCount)
        {
            return new Privotec.Api.Quotes.Protocols.DataModel.Sort.SortRequestParameters()
            {
                Securities = securities,
                SortField = sortField,
                SortDirect = sortDirect,
                SortBegin = sortBegin,
                SortCount = sortCount
            };
        }

        /// <summary>
        /// The security goes into LinkCode, not Securities, so this request is keyed on the one
        /// linked code rather than on a list.
        /// </summary>
        public ISortQuoteParmeters Create(Security security, QuoteField sortField, SortOrder sortDirect, int sortBegin, int sortCount)
        {
            return new Privotec.Api.Quotes.Protocols.DataModel.Sort.SortRequestParameters()
            {
                LinkCode = security,
                SortField = sortField,
                SortDirect = sortDirect,
                SortBegin = sortBegin,
                SortCount = sortCount
            };
        }

        public ISortQuoteParmeters Create(Block BlockId, QuoteField sortField, SortOrder sortDirect, int sortBegin, int sortCount)
        {
            return new Privotec.Api.Quotes.Protocols.DataModel.Sort.SortRequestParameters()
            {
                BlockID = BlockId,
                SortField = sortField,
                SortDirect = sortDirect,
                SortBegin = sortBegin,
                SortCount = sortCount
            };
        }

        /// <summary>
        /// This short overload fixes SortBegin and SortCount at 0. It matches calling the first
        /// overload with 0 and 0.
        /// </summary>
        public ISortQuoteParmeters Create(IReadOnlyCollection<Security> securities, QuoteField sortField, SortOrder sortDirect)
        {
            return new Privotec.Api.Quotes.Protocols.DataModel.Sort.SortRequestParameters()
            {
                Securities = securities,
                SortField = sortField,
                SortDirect = sortDirect,
                SortBegin = 0,
                SortCount = 0
            };
        }
    }
}
