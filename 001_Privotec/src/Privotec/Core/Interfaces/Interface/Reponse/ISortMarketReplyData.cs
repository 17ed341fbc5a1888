/*
 * Reply to a sort request: the sorted securities, a Total count, an error code and SecurityDataDic
 * values keyed by string, besides the quote readers.
 */
using System.Collections.Generic;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.Reponse;

namespace Privotec.Core.Interfaces.Interface.Reponse
{
    public interface ISortMarketReplyData : IQuoteReplyReader
    {
        IList<Security> securities { get; }

        uint Total { get; }

        BussinessResponseCode ErrorCode { get; }

        IDictionary<string, SecurityDataDic> Data { get; }
    }
}
