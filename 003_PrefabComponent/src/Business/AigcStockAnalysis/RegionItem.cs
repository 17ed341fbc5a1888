using System.Text.Json.Serialization;

namespace PrefabComponent.Business.AigcStockAnalysis
{
    /// <summary>
    /// Province and city of a company.
    /// </summary>
    public class RegionItem
    {
        [JsonPropertyName("province")] public string Province { get; set; }

        [JsonPropertyName("city")] public string City { get; set; }
    }
}
