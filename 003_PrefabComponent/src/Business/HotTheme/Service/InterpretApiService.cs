using PrefabComponent.Business.HotTheme.Model;
using static PrefabComponent.Util.PrivotecContextHelper;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace PrefabComponent.Business.HotTheme.Service
{
    /// <summary>
    /// Fetches a stock's profile (industry, concepts, business) as an InterpretResponse.
    /// </summary>
    public class InterpretApiService
    {
        private const string URL = "http://basic.example/basicapi/simple/info/";
        /// <summary>
        /// 查询股票解读
        /// </summary>
        /// <returns></returns>
        public static async Task<InterpretResponse> QueryInterpretAsync(Privotec.Core.Security security)
        {
            // Only the security code goes into the path; the market is not sent.
            string url = $"{URL}/{security.Code}";
            string responseString = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, new Dictionary<string, string>());
            //从本地文件获取原始数据
            string filePath = @"D:\测试文件\热门主题\个股解读\1.txt";
            if (File.Exists(filePath))
            {
                responseString = File.ReadAllText(filePath);
            }
            
            var JsonHelper = PrivotecContext.GetInterface<Privotec.Context.Tools.IJsonHelper>();
            // Deserializes whatever text responseString holds at this point.
            var data = JsonHelper.DeserializeObjectByString<InterpretResponse>(responseString, null);
            return data;
        }
    }
}
