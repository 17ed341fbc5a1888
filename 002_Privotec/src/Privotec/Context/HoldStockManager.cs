/*
 * Supplies the held-stock block. Its security group is built around GetSecurities, which sends a
 * JSON request through DataCenterService, blocks until the reply arrives, and turns each
 * code/market pair in the reply into a Security. RecvHoldStockChaneged only re-raises
 * SecurityListChanged, so listeners learn that the list changed and must fetch it again through
 * the group. The nested classes define the JSON shapes of the request and the reply.
 */
using Privotec.Core;
using Privotec.DataModel.Business;
using Privotec.UI;
using Garnonex.DataAccessImpl.Instructure;
using Garnonex.DataAccessImpl.Instructure.request;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Privotec.Context
{
    class HoldStockManager : Util.Singleton<HoldStockManager>, IHoldStockManager, IUserDefinedBlock, IPrivotecInterface
    {
        public string HighlightColorKey { get; set; } = BrushKeys.DarkBlue7;//持仓股高亮颜色;

        public HoldStockManager()
        {
            // The group is handed GetSecurities as a delegate, not a list, so no holdings are
            // fetched at construction time.
            SecurityGroup = new UserDefinedSecurityGroup(GetSecurities);
        }

        public Block Block //添加user自定义板块， 
        {
            get => Blocks.HoldStock; //里面代表一个版块，持仓股
        }

        public IReadOnlySecurityGroup SecurityGroup { get; private set; }

        public event Action SecurityListChanged;

        public void RecvHoldStockChaneged()
        {
            SecurityListChanged?.Invoke();
        }

        #region Json 序列化、反序列化数据格式

        internal class PrivotecHoldStockGetAllInfo
        {
            /// <summary>
            /// With the default value, the request serializes as
            /// {"method":"GetAllPrivotecHoldStock"}.
            /// </summary>
            [JsonPropertyName("method")]
            public string Method { get; set; } = "GetAllPrivotecHoldStock";
        }

        public class PrivotecHoldStockResult
        {
            /// <summary>
            /// With no JsonPropertyName, this binds to a "ResultList" key under default
            /// System.Text.Json options. The initializer gives an empty list when the key is
            /// absent, but an explicit null in the JSON still yields null.
            /// </summary>
            public List<PrivotecHoldCodeInfo> ResultList { get; set; } = new List<PrivotecHoldCodeInfo>();
        }

        internal class PrivotecHoldCodeInfo
        {
            [JsonPropertyName("code")]
            public string Code { get; set; }

            [JsonPropertyName("market")]
            public string Market { get; set; }
        }

        #endregion

        #region 查询系统内所有持仓股

        /// <summary>
        /// 用于自定义板块，板块里的标的
        /// </summary>
        /// <returns></returns>
        public List<Security> GetSecurities()
        {
            var securs = new List<Security>();

            string js = JsonSerializer.Serialize(new PrivotecHoldStockGetAllInfo());
            // .Result blocks the calling thread until the request task finishes, and a faulted
            // task throws here wrapped in an AggregateException.
            var res = DataCenterService.Instance.InvokeRequest(js).Result;

            // Any reply that is not a DataResponse gives back an empty list rather than an error.
            if (res is DataResponse resp)
            {
                // Deserialize returns null for a JSON null literal, hence the null-conditional
                // check below.
                var result = JsonSerializer.Deserialize<PrivotecHoldStockResult>(resp.JSonString);
                if (result?.ResultList != null)
                {
                    foreach (var info in result.ResultList)
                    {
                        // The market text is parsed per entry, so one unparseable entry ends the
                        // whole call with whatever Market.Parse throws.
                        var secur = Security.FromString(Market.Parse(info.Market), info.Code);
                        securs.Add(secur);
                    }
                }
            }
            return securs;
        }
        #endregion

        #region manul highlight

        //异步版本
        public Task<List<Security>> ToSecuritiesAsync()
        {
            return null;
        }

        public bool IsNeedHighlight(Security security)
        {
            return false;
        }

        #endregion
    }
}
