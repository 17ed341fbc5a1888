using CommunityToolkit.Mvvm.Messaging.Messages;
using PrefabComponent.Model;

namespace PrefabComponent.Event.NestedTreeMapEvent
{
    /// <summary>
    /// Carries the selected tree node, its level, view model and style. Nothing here checks these
    /// values, so any of the reference properties may be null.
    /// </summary>
    public class BasicEvent
    {
        /// <summary>
        /// 层级信息
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 视图模型
        /// </summary>
        public object ViewModel { get; set; }

        /// <summary>
        ///  矩形节点树
        /// </summary>
        public TreeNode<IconNodeViewModel> SelectNodeData { get; set; }

        /// <summary>
        /// 风格类
        /// </summary>
        public MultiLevelTreeMapStyle SelectStyle { get; set; }


    }
}
