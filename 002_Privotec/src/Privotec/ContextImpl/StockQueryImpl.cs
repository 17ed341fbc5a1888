/*
 * Looks up securities whose code starts with a keyword by sending a JSON "stockquery" request to
 * the data center and turning each returned market/code pair into a Security. The request body
 * comes from StockQueryInfo, and the reply text is parsed into StockQueryResult. Pairs whose
 * conversion yields a null or bad security are dropped, so the list may be shorter than the reply.
 */
using Garnonex.DataAccessImpl.Instructure;
using Garnonex.DataAccessImpl.Instructure.request;
using Privotec.Context;
using Privotec.Core;
using Privotec.Core.Protocols;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using Privotec.Util;

namespace Privotec.ContextImpl
{
    internal partial class StockQueryImpl : Singleton<StockQueryImpl>, IStockQuery
    {
        /// <summary>
        /// 股票前缀匹配
        /// </summary>
        /// <param name="keyWord"></param>
        /// <returns></returns>
        public async Task<IReadOnlyList<Security>> QuerySecurities(string keyWord)
        {
            var result = new List<Security>();

            var doc = new StockQueryInfo(keyWord);
            var jsonString = JsonSerializer.Serialize(doc);
            // A reply that is not a DataResponse becomes null here, and the method then returns an
            // empty list.
            var rsp = await DataCenterService.Instance.InvokeRequest(jsonString) as DataResponse;
            if (rsp is not null)
            {
                var queryResult = JsonSerializer.Deserialize<StockQueryResult>(rsp.JSonString);
                if (queryResult is not null && queryResult.ResultList is not null)
                {
                    foreach (var item in queryResult.ResultList)
                    {
                        // The reply's market value goes through ParseFromOldID before the Security
                        // is built from it and the code.
                        var newCode = Market.ParseFromOldID(item.Market);
                        var security = Security.FromString(newCode, item.Code);
                        if (!Security.IsNullOrBad(security))
                        {
                            result.Add(security);
                        }
                    }
                }
            }

            return result;
        }
    }
}
