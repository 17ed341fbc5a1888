/*
 * Supplies a second creator for the MaybeAbnormalFluctuationViewModel and
 * MaybeAbnormalFluctuationView pair, which AbnormalyListPluginCreator also uses, here with its own
 * id and icon.
 */
using Privotec.UI.Controls;
using MaybeAbnormalFluctuation.ViewModels;
using MaybeAbnormalFluctuation.Views;
using PrefabComponent.Base;
using PrefabComponent.Plugin.Interface;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class MaybeAbnormalFluctuationCreator : CommonPluginCreator<CommonViewModelPlugin<MaybeAbnormalFluctuationViewModel, 
        MaybeAbnormalFluctuationView>>
    {
        public override string PluginID => "MaybeAbnormalFluctuationMT";

        /// <summary>
        /// An 800 by 200 default, shorter than the 800 by 500 the other creator of this pair uses.
        /// </summary>
        public override Size DefaultSize => new Size(800, 200);

        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_MaybeAbnormalFluctuation");
    }
}
