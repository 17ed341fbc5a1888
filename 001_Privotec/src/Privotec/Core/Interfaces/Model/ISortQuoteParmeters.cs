using System.Collections.Generic;
using Privotec.Core;
using Privotec.Serialization;

namespace Privotec.Core.Interfaces.Model
{
    public interface ISortQuoteParmeters
    {
        ISortRange Exclude { get; }

        IReadOnlyCollection<Security> Securities { get; }

        QuoteField SortField { get; }

        SortOrder SortDirect { get; }

        Block BlockID { get; }

        IList<ISerializer> Appends { get; }

        Security LinkCode { get; }

        string TradeClass { get; }

        int SortBegin { get; }

        int SortCount { get; }
    }
}
