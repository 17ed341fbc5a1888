/*
 * Supplies the creator for a plugin that pairs AigcStockTableContainerViewModel with
 * AigcStockTableContainerView through the generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using PrefabComponent.Components.AigcStockTableContainer;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class AIGCStockTablePluginCreator : CommonPluginCreator<CommonViewModelPlugin<AigcStockTableContainerViewModel, AigcStockTableContainerView>>
    {
        public override string PluginID => "AIGCStockTableMT";

        /// <summary>
        /// The icon comes from the shared helper, so only the drawing key differs between creators.
        /// </summary>
        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("DrawingGroup.STOCK");

        public override Size DefaultSize => new Size(800, 500);
    }
}
