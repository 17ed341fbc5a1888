/*
 * Body of a Fuyao specific-data request, sent as JSON: which codes, which indexes, which page and
 * sort order, and a filter.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    /// <summary>
    /// The body of a Fuyao specific-data request.
    /// </summary>
    public class RequestSpecificDataModel : IQueryFuyaoSpecificParameters
    {
        [JsonPropertyName("code_selectors")]
        public SpecificCodeSelectors CodeSelectors { get; set; }

        [JsonPropertyName("indexes")]
        public List<SpecificIndexes> Indexes { get; set; }

        [JsonPropertyName("page_info")]
        public SpecificPageInfo PageInfo { get; set; }

        [JsonPropertyName("sort")]
        public List<SpecificSort> Sort { get; set; }

        /// <summary>
        /// One filter object rather than a list: a single condition on one index per request.
        /// </summary>
        [JsonPropertyName("filters")]
        public SpecificFilters Filters { get; set; }
    }
}
