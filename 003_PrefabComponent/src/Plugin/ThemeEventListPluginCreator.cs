/*
 * Supplies the creator for a plugin that pairs ThemeEventListViewModel with ThemeEventListView
 * through the generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using PrefabComponent.Business.ThemeEventList.View;
using PrefabComponent.Business.ThemeEventList.ViewModel;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class ThemeEventListPluginCreator : CommonPluginCreator<CommonViewModelPlugin<ThemeEventListViewModel, ThemeEventListView>>
    {
        public override string PluginID => "ThemeEventListMT";

        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_TradingStatusMT");

        /// <summary>
        /// A narrow, tall default of 140 wide by 735 high, unlike the landscape sizes of the other
        /// creators.
        /// </summary>
        public override Size DefaultSize => new Size(140, 735);
    }
}
