/*
 * Request and result shapes for reading, adding and removing the securities of a numbered block,
 * serialized with System.Text.Json. Each request carries a fixed method name and the block number
 * as text. Add and remove requests also carry a code list built from Security values, one entry
 * per security.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Privotec.Core;

namespace Privotec.Sdk
{
    internal class GetPrivotecBlockSecuries
    {
        [JsonPropertyName("method")]
        public string Method { get; set; } = "GetPrivotecBlockSecurities";
        public GetPrivotecBlockSecuries(int id)
        {
            // The block number is sent as a decimal string, so 42 becomes "42".
            BlockId = id.ToString();
        }
        [JsonPropertyName("BlockId")]
        public string BlockId
        {
            get; set;
        }
    }

    public class BlockCodeInfo
    {
        [JsonPropertyName("code")]
        public string Code { get; set; }
        [JsonPropertyName("market")]
        public string Market { get; set; }
    }

    public class BlockStocksResult
    {
        /// <summary>
        /// Starts as an empty list rather than null when created with new.
        /// </summary>
        public List<BlockCodeInfo> ResultList { get; set; } = new List<BlockCodeInfo>();
    }

    internal class PrivotecBlockStockAddInfo
    {
        [JsonPropertyName("method")]
        public string Method { get; set; } = "AddPrivotecBlockSecurities";
        [JsonPropertyName("codelist")]
        public List<BlockCodeInfo> CodeList { get; set; } = new List<BlockCodeInfo>();
        public PrivotecBlockStockAddInfo(int id, IEnumerable<Security> securities)
        {
            BlockId = id.ToString();
            // Entries keep the order of the enumeration, and a security that appears twice is
            // added twice, since nothing here filters duplicates.
            foreach(var q in securities)
            {
                // The code is turned into text, and the market is taken from OldIdOrNewMarket, the
                // same mapping the remove request uses.
                this.CodeList.Add(new BlockCodeInfo() { Code = q.Code.ToString(), Market = q.Market.OldIdOrNewMarket });
            }
        }
        public PrivotecBlockStockAddInfo(int id, Security security)
        {
            BlockId = id.ToString();
            // In this single-security form the list holds exactly one entry.
            this.CodeList.Add(new BlockCodeInfo() { Code = security.Code.ToString(), Market = security.Market.OldIdOrNewMarket });

        }
        [JsonPropertyName("BlockId")]
        public string BlockId
        {
            get; set;
        }
    }

    internal class PrivotecBlockStockDelInfo
    {
        [JsonPropertyName("method")]
        public string Method { get; set; } = "DelPrivotecBlockSecurities";
        [JsonPropertyName("codelist")]
        public List<BlockCodeInfo> CodeList { get; set; } = new List<BlockCodeInfo>();
        public PrivotecBlockStockDelInfo(int id, IEnumerable<Security> securities)
        {
            BlockId = id.ToString();
            foreach (var q in securities)
            {
                // Built the same way as in the add request, so the same security gives the same
                // code-list entry whether it is being added or removed.
                this.CodeList.Add(new BlockCodeInfo() { Code = q.Code.ToString(), Market = q.Market.OldIdOrNewMarket});
            }
        }
        public PrivotecBlockStockDelInfo(int id, Security security)
        {
            BlockId = id.ToString();
            this.CodeList.Add(new BlockCodeInfo() { Code = security.Code.ToString(), Market = security.Market.OldIdOrNewMarket});

        }
        [JsonPropertyName("BlockId")]
        public string BlockId
        {
            get; set;
        }
    }
}
