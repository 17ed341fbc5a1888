/*
 * One code's share of an interval reply: its code and one value series per index id.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class ResponseIntervalMataData
    {
        [JsonPropertyName("code")]
        public string Code { get; set; }

        [JsonPropertyName("values")]
        public List<ResponseIntervalValues> Values { get; set; }
    }
}
