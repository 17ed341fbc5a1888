/*
 * One index group of an interval request: the codes to read and the indexes with their attributes,
 * as codes and index_infos.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class IntervalIndex
    {
        [JsonPropertyName("codes")]
        public List<string> Codes { get; set; }

        [JsonPropertyName("index_infos")]
        public List<IntervalIndexinfo> IndexInfos { get; set; }
    }
}
