using System.Text.Json.Serialization;

namespace PrefabComponent.Business.BlockRotation
{
    /// <summary>
    /// A block with its rank and the number of days it was on the board in the period.
    /// </summary>
    public class RankFrequencyItem
    {
        [JsonPropertyName("market")]
        public string Market { get; set; }

        [JsonPropertyName("code")]
        public string Code { get; set; }

        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("rank")]
        public int Rank { get; set; }

        [JsonPropertyName("on_board_num")]
        public int OnBoardNum { get; set; }
    }
}
