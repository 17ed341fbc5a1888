/*
 * Holds block rotation settings, defaulting rank options to menu config header keys and all
 * display flags to on.
 */
using System.Linq;

namespace PrefabComponent.Business
{
    public class BlockRotationSettingViewModel
    {
        public PrefabComponent.UI.BlockRotation.BlockRotationBlockType DefaultBlock { get; set; }
        /// <summary>
        /// Uses the second period entry, so construction fails if that list has under two items.
        /// </summary>
        public string RankPeriod { get; set; } = BlockRotation.BlockRotationMenuConfig.RankPeriodMenuConfigs[1].HeaderKey;
        public string RankSort { get; set; } = BlockRotation.BlockRotationMenuConfig.SortFieldMenuConfigs.First().HeaderKey;
        public string RankRange { get; set; } = BlockRotation.BlockRotationMenuConfig.RankRangeMenuConfigs.First().HeaderKey;

        public bool ShowBlockData { get; set; } = true;
        public bool ShowBlockSecurity { get; set; } = true;
        public bool ShowLatest { get; set; } = true;
    }
}
