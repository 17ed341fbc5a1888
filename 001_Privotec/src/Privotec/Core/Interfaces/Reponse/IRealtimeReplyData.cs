using System.Collections.Generic;
using Privotec.Core;
using Privotec.Core.Interfaces.Dto;
using Privotec.Core.Interfaces.Model;

namespace Privotec.Core.Interfaces.Reponse
{
    public interface IRealtimeReplyData : IQuoteReplyReader
    {
        IDictionary<Security, IDictionary<QuoteField, object>> Data { get; }

        IList<IResponseHeader> Headers { get; }

        IRealtimeQuoteParameters RequestModel { get; }

        void Merge(IDictionary<Security, IDictionary<QuoteField, object>> mergedData);
    }
}
