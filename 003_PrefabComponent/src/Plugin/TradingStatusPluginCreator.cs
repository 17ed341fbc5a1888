/*
 * Supplies the creator for a plugin that pairs TradingStatusViewModel with TradingStatusView
 * through the generic view-model plugin shell.
 */
using System.Windows;
using Privotec.UI.Controls;
using PrefabComponent.Business;
using PrefabComponent.Plugin;
using PrefabComponent.Views;

namespace PrefabComponent.Plugin
{
    internal class TradingStatusPluginCreator : CommonPluginCreator<CommonViewModelPlugin<TradingStatusViewModel, TradingStatusView>>
    {
        public override string PluginID => "TradingStatusMT";

        /// <summary>
        /// The icon key used here is also reused by five other creators.
        /// </summary>
        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_TradingStatusMT");

        public override Size DefaultSize => new Size(450, 300);
    }
}
