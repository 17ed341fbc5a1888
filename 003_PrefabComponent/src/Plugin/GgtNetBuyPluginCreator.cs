/*
 * Supplies the creator for a plugin that pairs GgtNetBuyViewModel with GgtNetBuyView through the
 * generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using GgtNetBuy.ViewModels;
using GgtNetBuy.Views;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class GgtNetBuyPluginCreator : CommonPluginCreator<CommonViewModelPlugin<GgtNetBuyViewModel, GgtNetBuyView>>
    {
        public override string PluginID => "GgtNetBuyMT";
        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_GgtNetBuyPluginMT");
        /// <summary>
        /// A square 500 by 500 default size.
        /// </summary>
        public override Size DefaultSize => new Size(500, 500);

    }
}
