/*
 * One index of an interval request: its id and a free-form attribute map, serialized as index_id
 * and attributes.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class IntervalIndexinfo
    {
        [JsonPropertyName("index_id")]
        public string IndexId { get; set; }

        [JsonPropertyName("attributes")]
        public Dictionary<string, object> Attributes { get; set; }
    }
}
