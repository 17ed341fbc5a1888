/*
 * Supplies the creator for the BlockRotationViewModel and BlockRotationView plugin, with its id,
 * icon and an 800 by 500 size. It is the only creator among these that overrides IsPopDelEnabled,
 * setting it to false.
 */
using Privotec.UI.Controls;
using PrefabComponent.Business;
using PrefabComponent.Plugin;
using PrefabComponent.UI;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class BlockRotationPluginCreator : CommonPluginCreator<CommonViewModelPlugin<BlockRotationViewModel, BlockRotationView>>
    {
        public override string PluginID => "BlockRotationMT";

        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_BlockRotationMT");

        public override Size DefaultSize => new Size(800, 500);

        /// <summary>
        /// 默认不允许弹出隔离
        /// </summary>
        public override bool IsPopDelEnabled => false;
    }
}
