/*
 * Supplies the creator for a plugin that pairs AigcConnectLimitLadderViewModel with
 * AigcConnectLimitLadderView through the generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using PrefabComponent.Components.AigcConnectLimitLadder;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class AigcLianBanLadderPluginCreator : CommonPluginCreator<CommonViewModelPlugin<AigcConnectLimitLadderViewModel, AigcConnectLimitLadderView>>
    {
        public override string PluginID => "AigcLianBanLadderMT";

        /// <summary>
        /// The drawing key selects the ladder icon; the helper applies the common size and shadow.
        /// </summary>
        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("DrawingGroup.ConnectLadder");

        public override Size DefaultSize => new Size(800, 500);
    }
}
