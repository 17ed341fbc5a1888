/*
 * Code selection of a specific-data request: three lists of code filters, sent under the JSON keys
 * include, exclude and intersection, each set independently.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Privotec.Core.Interfaces.DataAccess.Business
{
    public class SpecificCodeSelectors
    {
        [JsonPropertyName("include")]
        public List<SpecificCodeFilter> Include { get; set; }

        [JsonPropertyName("exclude")]
        public List<SpecificCodeFilter> Exclude { get; set; }

        [JsonPropertyName("intersection")]
        public List<SpecificCodeFilter> Intersection { get; set; }
    }
}
