/*
 * The series of one index for one code; entries are nullable, so a point may carry no value.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class ResponseIntervalValues
    {
        [JsonPropertyName("index_id")]
        public string IndexId { get; set; }

        [JsonPropertyName("values")]
        public List<double?> Values { get; set; }
    }
}
