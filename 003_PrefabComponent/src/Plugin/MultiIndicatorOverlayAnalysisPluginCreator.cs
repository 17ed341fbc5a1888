/*
 * Supplies the creator for a plugin that pairs MultiIndicatorOverlayAnalysisViewModel with
 * MultiIndicatorOverlayAnalysisView through the generic shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using PrefabComponent.ViewModel;
using PrefabComponent.UI;

namespace PrefabComponent.Plugin
{
    internal class MultiIndicatorOverlayAnalysisPluginCreator : CommonPluginCreator<CommonViewModelPlugin<MultiIndicatorOverlayAnalysisViewModel, MultiIndicatorOverlayAnalysisView>>
    {
        /// <summary>
        /// DefaultSize is not overridden here, so the size comes from the base creator.
        /// </summary>
        public override string PluginID => "MultiIndicatorOverlayAnalysisMT";

        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_MultiIndicatorOverlayAnalysisMT");
    }
}
