/*
 * Describes the JSON shape of a merger process ranking response for System.Text.Json: a root list
 * whose entries pair data rows with header items and per-platform jump targets. Each row carries
 * identifiers, process, labels, dates, change values, rank, quote trend and notice, with
 * attributes mapping properties to the payload's lowercase and snake_case keys.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace PrefabComponent.Business;

internal class DataModel
{
    [JsonPropertyName("list")]
    public List<ListItem> List { get; set; }
}

internal class ListItem
{
    [JsonPropertyName("data")]
    public List<MergerItem> Data { get; set; }

    [JsonPropertyName("header")]
    public List<HeaderItem> Header { get; set; }

    [JsonPropertyName("jump")]
    public JumpInfo Jump { get; set; }
}

internal class JumpInfo
{
    [JsonPropertyName("android")]
    public string Android { get; set; }

    [JsonPropertyName("ios")]
    public string Ios { get; set; }
}

internal class MergerItem
{
    [JsonPropertyName("process")]
    public string Process { get; set; }

    [JsonPropertyName("code")]
    public string Code { get; set; }

    [JsonPropertyName("mergers_id")]
    public string MergersId { get; set; }

    /// <summary>
    /// Nullable, so a missing or null change value stays null instead of becoming zero.
    /// </summary>
    [JsonPropertyName("chg")]
    public double? Chg { get; set; }

    [JsonPropertyName("market_id")]
    public string MarketId { get; set; }

    [JsonPropertyName("label")]
    public List<string> Label { get; set; }

    [JsonPropertyName("latest_date")]
    public string LatestDate { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("range_chg")]
    public double? RangeChg { get; set; }

    /// <summary>
    /// Not nullable: an absent rank deserializes to 0, and a JSON null here makes deserialization
    /// throw.
    /// </summary>
    [JsonPropertyName("rank")]
    public int Rank { get; set; }

    [JsonPropertyName("quote_trend")]
    public List<QuoteTrendItem> QuoteTrend { get; set; }

    [JsonPropertyName("first_date")]
    public string FirstDate { get; set; }

    [JsonPropertyName("notice")]
    public NoticeItem Notice { get; set; }
}
