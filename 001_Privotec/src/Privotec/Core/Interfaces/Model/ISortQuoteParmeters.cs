using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Core.Interfaces.Model
{
    public interface ISortQuoteParmeters
    {
        IReadOnlyCollection<Security> Securities { get; }

        QuoteField SortField { get; }

        SortOrder SortDirect { get; }

        Block BlockID { get; }

        Security LinkCode { get; }

        int SortBegin { get; }

        int SortCount { get; }
    }
}
