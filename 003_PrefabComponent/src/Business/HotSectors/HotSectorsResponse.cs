using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.HotSectors
{
    /// <summary>
    /// Sector list reply. The JSON key is spelled "stauts_code" and must match the server exactly,
    /// or the code deserializes as 0 and IsSuccess reads true.
    /// </summary>
    public class HotSectorsResponse
    {
        /// <summary>
        /// 响应状态码，0为正常，非0为异常
        /// </summary>
        [JsonPropertyName("stauts_code")]
        public int StautsCode { get; set; }

        /// <summary>
        /// 状态信息描述
        /// </summary>
        [JsonPropertyName("status_msg")]
        public string StatusMsg { get; set; }

        /// <summary>
        /// 领涨板块数据
        /// </summary>
        [JsonPropertyName("data")]
        public HotSectorsData Data { get; set; }

        /// <summary>
        /// 请求是否成功
        /// </summary>
        public bool IsSuccess => StautsCode == 0;
    }

    /// <summary>
    /// 领涨板块数据结构
    /// </summary>
    public class HotSectorsData
    {
        /// <summary>
        /// 板块列表
        /// </summary>
        [JsonPropertyName("block_list")]
        public List<HotSectorsBlockInfo> BlockList { get; set; }
    }

    /// <summary>
    /// 领涨板块信息结构
    /// </summary>
    public class HotSectorsBlockInfo
    {
        /// <summary>
        /// 证券代码
        /// </summary>
        [JsonPropertyName("code")]
        public string Code { get; set; }

        /// <summary>
        /// 证券名称
        /// </summary>
        [JsonPropertyName("name")]
        public string Name { get; set; }

        /// <summary>
        /// 市场代码
        /// </summary>
        [JsonPropertyName("market")]
        public string Market { get; set; }

        /// <summary>
        /// 现价涨幅
        /// </summary>
        [JsonPropertyName("bid_zf")]
        public double BidZf { get; set; }

        /// <summary>
        /// 看多力度（活跃度）
        /// </summary>
        [JsonPropertyName("bullish")]
        public double Bullish { get; set; }

        /// <summary>
        /// 板块上涨家数
        /// </summary>
        [JsonPropertyName("rise_count")]
        public int RiseCount { get; set; }

        /// <summary>
        /// 板块平盘家数
        /// </summary>
        [JsonPropertyName("flat_count")]
        public int FlatCount { get; set; }

        /// <summary>
        /// 板块下跌家数
        /// </summary>
        [JsonPropertyName("fall_count")]
        public int FallCount { get; set; }
    }
}
