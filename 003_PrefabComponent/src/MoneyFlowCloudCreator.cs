using Privotec.UI.Controls;
using PrefabComponent.Plugin;

namespace PrefabComponent
{
    /// <summary>
    /// 资金流向云组件创建器
    /// </summary>
    internal class MoneyFlowCloudCreator : CommonPluginCreator<CommonViewModelPlugin<MoneyFlowCloudPanelViewModel, MoneyFlowCloudPanelView>>
    {
        /// <summary>
        /// 返回插件的唯一ID
        /// </summary>
        public override string PluginID => "MoneyFlowCloudMT";

        /// <summary>
        /// 返回插件的显示图标
        /// </summary>
        public override PrivotecIconConst DisplayIcon => PluginHelper.CreatePluginDisplayIcon("DrawingGroup.WordCloud");

        /// <summary>
        /// 返回插件的友好名称
        /// </summary>
        public override string FriendlyName => MoneyFlowCloudConstants.Title;
    }
}
