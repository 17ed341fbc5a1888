/*
 * Supplies the creator for a plugin that pairs LimitUpDataViewModel with LimitUpDataView through
 * the generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using PrefabComponent.Business;
using PrefabComponent.UI;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class LimitUpDataPluginCreator : CommonPluginCreator<CommonViewModelPlugin<LimitUpDataViewModel, LimitUpDataView>>
    {
        public override string PluginID => "LimitUpDataMT";

        /// <summary>
        /// Only the drawing key is specific here; the icon styling comes from PluginHelper.
        /// </summary>
        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("DrawingGroup.CaiWuModule");

        public override Size DefaultSize => new Size(800, 500);
    }
}
