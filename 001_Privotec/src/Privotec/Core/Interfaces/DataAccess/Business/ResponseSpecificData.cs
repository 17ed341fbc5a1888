using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    /// <summary>
    /// The values per code, each value pointing at its index by position in Indexes.
    /// </summary>
    public class ResponseSpecificData
    {
        [JsonPropertyName("data")]
        public List<ResponseSpecificMataData> Data { get; set; }

        [JsonPropertyName("indexes")]
        public List<ResponseSpecificMetaIndex> Indexes { get; set; }
    }
}
