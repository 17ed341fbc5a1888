/*
 * Supplies the creator for a plugin that pairs IndexTreeViewModel with the HeatMap view through
 * the generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using PrefabComponent.Business;
using PrefabComponent.UI;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class IndexHeatmapPluginCreator : CommonPluginCreator<CommonViewModelPlugin<IndexTreeViewModel, HeatMap>>
    {
        public override string PluginID => "IndexHeatmapMT";

        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_IndexHeatmapPluginMT");

        /// <summary>
        /// Defaults to 450 by 300, the same as AllBlock, StockInsight and TradingStatus.
        /// </summary>
        public override Size DefaultSize => new Size(450, 300);
    }
}
