using System.Text.Json.Serialization;

namespace PrefabComponent.Business.AigcStockAnalysis
{
    /// <summary>
    /// One entry of the most profitable business section.
    /// </summary>
    public class MostProfitableBusinessItem
    {
        [JsonPropertyName("most_profitable_business")] public string MostProfitableBusiness { get; set; }
    }
}
