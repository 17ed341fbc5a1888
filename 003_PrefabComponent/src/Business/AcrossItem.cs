/*
 * Plain data holder with no behavior: string fields for an identifier, title, value, brush key,
 * tooltip and formats, plus one underline flag.
 */
namespace PrefabComponent.Business;

internal class AcrossItem
{
    public string ID { get; set; }
    public string Title { get; set; }
    public string Value { get; set; }
    public string ValueBrushKey { get; set; }
    public bool IsUnderline { get; set; }
    public string Tooltips { get; set; }
    public string FeatureGuid { get; set; }
    public string ColorFormat { get; set; }
    public string ValueFormat { get; set; }
}
