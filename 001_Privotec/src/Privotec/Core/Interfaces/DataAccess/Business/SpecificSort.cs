/*
 * One sort key: the index position to sort by and the sort type as text.
 */
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class SpecificSort
    {
        [JsonPropertyName("idx")]
        public int Idx { get; set; }

        [JsonPropertyName("type")]
        public string Type { get; set; }
    }
}
