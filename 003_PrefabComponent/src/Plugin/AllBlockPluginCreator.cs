/*
 * Supplies the creator for a plugin that pairs HotThemeBlockStockViewModel with
 * HotThemeBlockStockView through the generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using PrefabComponent.Business.HotTheme.View;
using PrefabComponent.Business.HotTheme.ViewModel;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class AllBlockPluginCreator : CommonPluginCreator<CommonViewModelPlugin<HotThemeBlockStockViewModel, HotThemeBlockStockView>>
    {
        public override string PluginID => "AllBlockMT";

        /// <summary>
        /// Uses the same icon key as TradingStatus and several other creators, so their icons are
        /// identical.
        /// </summary>
        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_TradingStatusMT");

        public override Size DefaultSize => new Size(450, 300);
    }
}
