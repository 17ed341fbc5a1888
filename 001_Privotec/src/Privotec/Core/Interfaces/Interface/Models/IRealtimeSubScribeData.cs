/*
 * One pushed subscription update: the quote readers, plus raw field values keyed by security and
 * then by field.
 */
using System.Collections.Generic;
using Privotec.Core;
using Privotec.Core.Interfaces.Reponse;

namespace Privotec.Core.Interfaces.Interface.Models
{
    public interface IRealtimeSubScribeData : IQuoteReplyReader
    {
        IDictionary<Security, IDictionary<QuoteField, object>> Data { get; }
    }
}
