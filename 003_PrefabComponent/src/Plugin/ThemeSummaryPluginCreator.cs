/*
 * Supplies the creator for a plugin that pairs ThemeSummaryViewModel with ThemeSummaryView through
 * the generic view-model plugin shell.
 */
using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using PrefabComponent.Business.HotTheme.View;
using PrefabComponent.Business.HotTheme.ViewModel;
using System.Windows;

namespace PrefabComponent.Plugin
{
    internal class ThemeSummaryPluginCreator : CommonPluginCreator<CommonViewModelPlugin<ThemeSummaryViewModel, ThemeSummaryView>>
    {
        public override string PluginID => "ThemeSummaryMT";

        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("Prefab_TradingStatusMT");

        /// <summary>
        /// Defaults to a wide, very short 610 by 24 strip rather than a full panel.
        /// </summary>
        public override Size DefaultSize => new Size(610, 24);
    }
}
