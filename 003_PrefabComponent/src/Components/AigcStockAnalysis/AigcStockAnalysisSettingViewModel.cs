/*
 * Holds an analysis-type key and a date-link flag, with their default values.
 */
namespace PrefabComponent.Components.AigcStockAnalysis
{
    public class AigcStockAnalysisSettingViewModel
    {
        public string AnalysisType { get; set; } = "AigcStockAnalysis.LimitReason";

        public bool IsDateLink { get; set; } = true;
    }
}
