/*
 * Builds sort parameters from a security or a block, a sort field and direction, a start index and
 * a count.
 */
using Privotec.Core;
using Privotec.Core.Interfaces.Model;

namespace Privotec.Core.Interfaces
{
    public interface ISortParameterFactory
    {
        ISortQuoteParmeters Create(Security security, QuoteField sortField, SortOrder sortDirect, int startIndex, int count);

        ISortQuoteParmeters Create(Block blockId, QuoteField sortField, SortOrder sortDirect, int startIndex, int count);
    }
}
