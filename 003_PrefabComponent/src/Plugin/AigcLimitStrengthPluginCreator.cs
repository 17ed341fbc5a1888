using Privotec.UI.Controls;
using PrefabComponent.Plugin;
using PrefabComponent.Business;
using PrefabComponent.UI;
using System.Windows;

namespace PrefabComponent.Plugin
{
    /// <summary>
    /// Pairs the limit-strength view model (LimitUpIntensityViewModel) with its card list; the id
    /// string identifies this panel and should stay stable.
    /// </summary>
    internal class AigcLimitStrengthPluginCreator : CommonPluginCreator<CommonViewModelPlugin<LimitUpIntensityViewModel, TwoColumnCardList>>
    {
        public override string PluginID => "AigcLimitStrengthMT";

        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("DrawingGroup.LimitupIntensityMT");

        public override Size DefaultSize => new Size(800, 500);
    }

} 
