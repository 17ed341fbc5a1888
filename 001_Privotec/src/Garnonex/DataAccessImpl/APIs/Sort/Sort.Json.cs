/*
 * Maps sort parameters onto the JSON body of a requestsort call.
 */
using System.Text.Json.Serialization;

namespace Garnonex.DataAccessImpl.APIs.Sort
{
    internal class RequestSortInfo
    {
        public RequestSortInfo(Privotec.Core.Interfaces.Model.ISortQuoteParmeters parameters)
        {
            Begin = parameters.SortBegin;
            Count = parameters.SortCount;
            // Only Asced yields "ascend"; every other direction is sent as "descend".
            Sort = parameters.SortDirect == Privotec.Core.SortOrder.Asced ? "ascend" : "descend";
            // The block id and block name both come from BlockID and are sent together.
            BloclID = parameters.BlockID.id;
            SortDataID = parameters.SortField.FieldID;
            BlockName = parameters.BlockID.name;
        }

        [JsonPropertyName("method")]
        public string Method { get; set; } = "requestsort";

        [JsonPropertyName("begin")]
        public int Begin { get; set; }

        [JsonPropertyName("count")]
        public int Count { get; set; }

        [JsonPropertyName("sort")]
        public string Sort { get; set; } = "descend";

        [JsonPropertyName("sortdataid")]
        public uint SortDataID { get; set; }

        [JsonPropertyName("blockid")]
        public int BloclID { get; set; } = 0;

        [JsonPropertyName("blockname")]
        public string BlockName { get; set; } = "";

        /// <summary>
        /// The constructor never sets Market, so every request carries this default.
        /// </summary>
        [JsonPropertyName("market")]
        public string Market { get; set; } = "48";
    }
}
