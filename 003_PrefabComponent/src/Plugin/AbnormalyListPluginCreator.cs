/*
 * Supplies the creator for a plugin that pairs MaybeAbnormalFluctuationViewModel with
 * MaybeAbnormalFluctuationView under its own id and icon.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using MaybeAbnormalFluctuation.ViewModels;
using MaybeAbnormalFluctuation.Views;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class AbnormalyListPluginCreator : CommonPluginCreator<CommonViewModelPlugin<MaybeAbnormalFluctuationViewModel, MaybeAbnormalFluctuationView>>
    {
        /// <summary>
        /// MaybeAbnormalFluctuationCreator pairs the same view model and view under a different id
        /// and an 800 by 200 size, so this component is offered under two ids.
        /// </summary>
        public override string PluginID => "AIGCAbnormalyListMT";

        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("DrawingGroup.YIDONGLIST");

        public override Size DefaultSize => new Size(800, 500);
    }
}
