/*
 * Data classes for a short-watch JSON payload, mapped by System.Text.Json through JsonPropertyName
 * attributes. ShortWatchData is the root: it holds the profitable-business and region breakdowns,
 * the ultimate controller, the concepts, the highlights, the main business and the hot rank. Both
 * MostProfitableBusiness and Region pair a "data" list with a "subject" object. Snake-case JSON
 * keys map to PascalCase properties. Any key absent from the JSON leaves its property null, so
 * readers should null-check before walking into a nested list.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.AigcStockAnalysis
{
    public class Concept
    {
        /// <summary>
        /// Named ConceptName because C# does not let a member share its enclosing class's name.
        /// </summary>
        [JsonPropertyName("concept")] public string ConceptName { get; set; }
    }

    public class MostProfitableBusiness
    {
        [JsonPropertyName("data")] public List<MostProfitableBusinessItem> Data { get; set; }
        [JsonPropertyName("subject")] public Subject Subject { get; set; }
    }

    public class UltimateController
    {
        [JsonPropertyName("holder_company")] public string HolderCompany { get; set; }
        [JsonPropertyName("controller")] public string Controller { get; set; }

        [JsonPropertyName("controller_id")] public string ControllerId { get; set; }

        /// <summary>
        /// Rate is kept as raw text and is not parsed into a number here.
        /// </summary>
        [JsonPropertyName("rate")] public string Rate { get; set; }

        [JsonPropertyName("url")] public string Url { get; set; }
    }

    public class Region
    {
        [JsonPropertyName("data")] public List<RegionItem> Data { get; set; }
        [JsonPropertyName("subject")] public Subject Subject { get; set; }
    }

    public class MainBusiness
    {
        [JsonPropertyName("org_id")] public string OrgId { get; set; }

        /// <summary>
        /// Named MainBusinessDescription so it does not clash with the class name MainBusiness.
        /// </summary>
        [JsonPropertyName("main_business")] public string MainBusinessDescription { get; set; }

        [JsonPropertyName("currency_code")] public string CurrencyCode { get; set; }

        [JsonPropertyName("combine")] public string Combine { get; set; }
    }

    public class HotRank
    {
        /// <summary>
        /// With System.Text.Json, each element of an object list deserializes as a JsonElement, so
        /// callers must inspect its kind before reading it.
        /// </summary>
        [JsonPropertyName("valueList")] public List<object> ValueList { get; set; }
    }

    public class ShortWatchData
    {
        [JsonPropertyName("most_profitable_business")]
        public MostProfitableBusiness MostProfitableBusiness { get; set; }

        [JsonPropertyName("ultimate_controller")]
        public UltimateController UltimateController { get; set; }

        [JsonPropertyName("concepts")] public List<Concept> Concepts { get; set; }

        [JsonPropertyName("high_lights")] public List<HighLight> HighLights { get; set; }

        [JsonPropertyName("main_business")] public MainBusiness MainBusiness { get; set; }

        [JsonPropertyName("region")] public Region Region { get; set; }

        [JsonPropertyName("hot_rank")] public HotRank HotRank { get; set; }
    }
}
