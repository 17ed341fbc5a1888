/*
 * Holds settings for one view: a type flag that defaults to true, plus three selected indices.
 */
using Privotec.Core.DataModel;

namespace PrefabComponent.Business
{
    public class IndustryStyleSettingViewModel
    {
        public bool IsIndustryStyleType { get; set; } = true;
        public int RisePecentTimeIndex { get; set; }
        public int IntervalTrendsIndex { get; set; }

        public int SortIndex { get; set; }
    }
}
