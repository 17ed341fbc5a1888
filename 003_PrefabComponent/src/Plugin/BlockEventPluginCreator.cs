/*
 * Supplies the creator for a plugin that pairs BlockEventViewModel with BlockEventView through the
 * generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using PrefabComponent.Business.BlockEvent.View;
using PrefabComponent.Business.BlockEvent.ViewModel;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class BlockEventPluginCreator : CommonPluginCreator<CommonViewModelPlugin<BlockEventViewModel, BlockEventView>>
    {
        public override string PluginID => "BlockEventMT";

        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_TradingStatusMT");

        /// <summary>
        /// A near-square 330 by 360 default, unlike the wider panels other creators declare.
        /// </summary>
        public override Size DefaultSize => new Size(330, 360);
    }
}
