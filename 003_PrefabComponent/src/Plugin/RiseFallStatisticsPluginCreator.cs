/*
 * Supplies the creator for a plugin that pairs RiseFallStatisticsViewModel with
 * RiseFallStatisticsView through the generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using System.Windows;
using RiseFallStatistics.ViewModels;
using RiseFallStatistics.Views;

namespace PrefabComponent.Plugin
{
    /// <summary>
    /// 涨跌分布统计插件创建
    /// </summary>
    internal class RiseFallStatisticsPluginCreator : CommonPluginCreator<CommonViewModelPlugin<RiseFallStatisticsViewModel, RiseFallStatisticsView>>
    {
        public override string PluginID => "RiseFallStatisticsMT";

        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_RiseFallStatisticsPluginMT");

        /// <summary>
        /// A 500 by 300 default, matching the AIInterpretation and BlockCloud creators.
        /// </summary>
        public override Size DefaultSize => new Size(500, 300);
    }
}
