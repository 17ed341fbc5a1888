/*
 * History snapshot reply: a result code plus values keyed first by security, then by quote field.
 */
using System.Collections.Generic;
using Privotec.Core;
using Privotec.Core.Interfaces.Reponse;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public interface IHistorySnapshotReplyData : IBusinessResponse, IQuoteReplyReader
    {
        IDictionary<Security, IDictionary<QuoteField, object>> SnapshotData { get; }
    }
}
