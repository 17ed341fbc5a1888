/*
 * Supplies the creator for a plugin that pairs IndustryBonusRankingViewModel with BonusRankingView
 * through the generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using PrefabComponent.Business;
using PrefabComponent.UI;
using System.Windows;
using System.Windows.Media.Effects;
using Privotec.Core.Data;

namespace PrefabComponent.Plugin
{
    internal class BonusRankingPluginCreator : CommonPluginCreator<CommonViewModelPlugin<IndustryBonusRankingViewModel, BonusRankingView>>
    {
        public override string PluginID => "BonusRankingMT";

        /// <summary>
        /// Shares its icon key with BlockRotation and PerformanceForcast, so their icons are
        /// identical.
        /// </summary>
        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_BlockRotationMT");

        public override Size DefaultSize => new Size(900, 600);
    }
}
