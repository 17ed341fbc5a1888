/*
 * Supplies the creator for a plugin that pairs AIInterpretationViewModel with AIInterpretationView
 * through the generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using PrefabComponent.Business;
using PrefabComponent.Views;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class AIInterpretationPluginCreator : CommonPluginCreator<CommonViewModelPlugin<AIInterpretationViewModel, AIInterpretationView>>
    {
        public override string PluginID => "AIInterpretationMT";

        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_AIInterpretationPluginMT");

        /// <summary>
        /// A smaller 500 by 300 default than the 800 by 500 that several other creators use.
        /// </summary>
        public override Size DefaultSize => new Size(500, 300);
    }
}
