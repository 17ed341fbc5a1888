using System.Windows;
using PrefabComponent.Model;

namespace PrefabComponent.Business.MarketCloudMap
{
    /// <summary>
    /// 更换图元/涨跌幅数据的事件
    /// </summary>
    public class SelectedEvent
    {
        /// <summary>
        /// Type tells which of the two kinds of change this event carries: a change of the map
        /// element or of the rise/fall data.
        /// </summary>
        public ComboxType Type { get; set; }
        
        public string SelectedName { get; set; }
        
        /// <summary>
        /// dataId对应的是查询数据的base_api
        /// 中的数据字段
        /// </summary>
        public Privotec.Core.QuoteField DataId { get; set; }
    }

    /// <summary>
    /// 请求获取节点未实时数据的事件
    /// </summary>
    public class RequestRealDataEvent
    {
        /// <summary>
        /// 获取未实时数据的节点数据
        /// </summary>
        public TreeNode<IconNodeViewModel> NodeData { get; set; }
    }  
    
    /// <summary>
    /// 显示Tips事件
    /// </summary>
    public class ShowTipsDataEvent
    {
        /// <summary>
        /// 显示Tips的节点数据
        /// </summary>
        public TreeNode<IconNodeViewModel> NodeData { get; set; }

        /// <summary>
        /// 显示Tips时，落点位置跟visual相关。
        /// </summary>
        public Point MousePosition { get; set; }
    }  
    
    /// <summary>
    /// 请求获取Tips数据
    /// </summary>
    public class RequestTipsDataEvent
    {
        /// <summary>
        /// 获取tips数据的节点数据
        /// </summary>
        public TreeNode<IconNodeViewModel> NodeData { get; set; }
    }
    
    /// <summary>
    /// 隐藏Tips事件
    /// </summary>
    public class HideTipsEvent
    {
    }
    
    /// <summary>
    /// 点击刷新事件
    /// </summary>
    public class RefreshEvent
    {
        /// <summary>
        /// The node whose data should be reloaded.
        /// </summary>
        public TreeNode<IconNodeViewModel> NodeData { get; set; }
    }
    
    /// <summary>
    /// 双击事件
    /// </summary>
    public class DoubleClickEvent
    {
        /// <summary>
        /// The node that was double-clicked.
        /// </summary>
        public TreeNode<IconNodeViewModel> NodeData { get; set; }
    }

    /// <summary>
    /// 单击事件：打开tab
    /// </summary>
    public class ClickEvent
    {
        /// <summary>
        /// The node whose tab should be opened.
        /// </summary>
        public TreeNode<IconNodeViewModel> NodeData { get; set; }
    }

    /// <summary>
    /// 数据更新事件
    /// </summary>
    public class RefreshDataEvent
    {
    }
}
