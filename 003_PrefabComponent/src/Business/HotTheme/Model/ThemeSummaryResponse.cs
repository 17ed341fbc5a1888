using System.Text.Json.Serialization;

namespace PrefabComponent.Business.HotTheme.Model
{
    /// <summary>
    /// Reply of the theme summary service; status 0 with data is a success.
    /// </summary>
    internal class ThemeSummaryResponse
    {
        [JsonPropertyName("status_code")]
        public int StatusCode { get; set; }

        [JsonPropertyName("data")]
        public ThemeSummaryInfo Data { get; set; }
    }
}
