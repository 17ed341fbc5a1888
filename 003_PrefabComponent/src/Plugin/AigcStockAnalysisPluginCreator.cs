/*
 * Supplies the creator for a plugin that pairs AigcStockAnalysisPanelViewModel with
 * AigcStockAnalysisPanelView through the generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using PrefabComponent.Components.AigcStockAnalysis;
using PrefabComponent.UI;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class AigcStockAnalysisPluginCreator : CommonPluginCreator<CommonViewModelPlugin<AigcStockAnalysisPanelViewModel, AigcStockAnalysisPanelView>>
    {
        public override string PluginID => "AigcStockAnalysisMT";

        /// <summary>
        /// Only the drawing key is specific to this creator; the icon styling is shared through
        /// PluginHelper.
        /// </summary>
        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("DrawingGroup.YIDONGKANDIAN");

        public override Size DefaultSize => new Size(800, 500);
    }
}
