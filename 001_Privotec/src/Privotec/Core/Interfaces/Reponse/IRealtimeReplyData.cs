/*
 * Reply to a realtime request: the quote readers plus field values by security.
 */
using System.Collections.Generic;
using Privotec.Core;

namespace Privotec.Core.Interfaces.Reponse
{
    public interface IRealtimeReplyData : IQuoteReplyReader
    {
        IDictionary<Security, IDictionary<QuoteField, object>> Data { get; }
    }
}
