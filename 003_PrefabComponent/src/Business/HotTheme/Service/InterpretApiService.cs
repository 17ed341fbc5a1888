/*
 * Fetches the interpretation of one stock. QueryInterpretAsync appends the security's code to a
 * fixed base path, GETs it through the context's HTTP provider, and deserializes the text into the
 * nested InterpretResponse model.
 */
using PrefabComponent.Business.HotTheme.Model;
using static PrefabComponent.Util.PrivotecContextHelper;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrefabComponent.Business.HotTheme.Service
{
    public class InterpretApiService
    {
        private const string URL = "http://basic.example/basicapi/simple/info/";
        /// <summary>
        /// 查询股票解读
        /// </summary>
        /// <returns></returns>
        public static async Task<InterpretResponse> QueryInterpretAsync(Privotec.Core.Security security)
        {
            // Precondition: security must be non-null. Its code is appended as is, with no market
            // part.
            string url = $"{URL}{security.Code}";
            string responseString = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, new Dictionary<string, string>());
            var JsonHelper = PrivotecContext.GetInterface<Privotec.Context.Tools.IJsonHelper>();
            // Deserializes the reply text as the host returned it.
            return JsonHelper.DeserializeObjectByString<InterpretResponse>(responseString, null);
        }
    }
}
