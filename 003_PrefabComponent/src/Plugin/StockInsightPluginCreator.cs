/*
 * Supplies the creator for a plugin that pairs StockDetailViewModel with StockDetailView through
 * the generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using PrefabComponent.Business.HotTheme.View;
using PrefabComponent.Business.HotTheme.ViewModel;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class StockInsightPluginCreator : CommonPluginCreator<CommonViewModelPlugin<StockDetailViewModel, StockDetailView>>
    {
        public override string PluginID => "StockInsightMT";

        /// <summary>
        /// Shares the TradingStatus icon key with several other creators.
        /// </summary>
        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_TradingStatusMT");

        public override Size DefaultSize => new Size(450, 300);
    }
}
