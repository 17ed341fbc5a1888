/*
 * Paging of a specific-data request; size and start are sent as text, not numbers.
 */
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class SpecificPageInfo
    {
        [JsonPropertyName("page_size")]
        public string PageSize { get; set; }

        [JsonPropertyName("page_begin")]
        public string PageBegin { get; set; }
    }
}
