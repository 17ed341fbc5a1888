/*
 * Supplies the creator for a plugin that pairs PerformanceForcastViewModel with
 * PerformanceForcastView through the generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Business;
using PrefabComponent.Plugin;
using PrefabComponent.UI;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class PerformanceForcastPluginCreator : CommonPluginCreator<CommonViewModelPlugin<PerformanceForcastViewModel, PerformanceForcastView>>
    {
        public override string PluginID => "PerformanceForcastMT";
        /// <summary>
        /// Reuses the BlockRotation icon key, so the two icons are identical.
        /// </summary>
        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_BlockRotationMT");
        public override Size DefaultSize => new Size(800, 600);
    }
}
