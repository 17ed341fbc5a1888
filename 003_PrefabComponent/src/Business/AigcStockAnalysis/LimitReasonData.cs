/*
 * Plain data classes for a limit-reason JSON payload: two lists, each holding entries that wrap a
 * list of strings under the "valueList" key.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business.AigcStockAnalysis
{
    public class ValueListItem
    {
        [JsonPropertyName("valueList")] public List<string> ValueList { get; set; }
    }

    public class LimitReasonData
    {
        [JsonPropertyName("reasonrevealedList")]
        public List<ValueListItem> ReasonRevealedList { get; set; }

        [JsonPropertyName("reasonKindList")] public List<ValueListItem> ReasonKindList { get; set; }
    }
}
