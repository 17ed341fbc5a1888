/*
 * Supplies the creator for a plugin that pairs AigcBlockCloudPanelViewModel with
 * AigcBlockCloudPanelView, giving it a word-cloud icon and a 500 by 300 default size.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class BlockCloudPluginCreator : CommonPluginCreator<CommonViewModelPlugin<AigcBlockCloudPanelViewModel, AigcBlockCloudPanelView>>
    {
        public override string PluginID => "BlockCloudMT";

        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("DrawingGroup.WordCloud");

        public override Size DefaultSize => new Size(500, 300);
    }
}
