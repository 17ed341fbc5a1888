/*
 * What a sort request asks for: field, direction, block, start index and count.
 */
using Privotec.Core;

namespace Privotec.Core.Interfaces.Model
{
    public interface ISortQuoteParmeters
    {
        QuoteField SortField { get; }

        SortOrder SortDirect { get; }

        Block BlockID { get; }

        int SortBegin { get; }

        int SortCount { get; }
    }
}
