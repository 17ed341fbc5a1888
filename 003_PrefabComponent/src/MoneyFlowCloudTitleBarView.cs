using System.Windows;
using System.Windows.Controls;
using Privotec.Util;
using PrefabComponent.Base;
using PrefabComponent.UI;
using PrefabComponent.UI.TitleBar;
using PrefabComponent.ViewModel;

namespace PrefabComponent
{
    /// <summary>
    /// 资金流向云预制组件 - 标题栏视图
    /// 
    /// 职责：
    /// - 展示顶部标题栏 UI 元素
    /// - 仅负责视图层的布局和渲染
    /// - 不直接操作后端数据，完全依赖数据绑定
    /// 
    /// 说明：
    /// - 继承 BasePrefab
    /// - host 及标题栏水平方向拉伸填充
    /// </summary>
    public class MoneyFlowCloudTitleBarView : BasePrefab
    {
        #region 字段

        /// <summary>
        /// 宿主容器，承载标题栏 UI
        /// </summary>
        readonly ContentControl _host = new ContentControl();

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数 - 初始化标题栏视图
        /// </summary>
        public MoneyFlowCloudTitleBarView()
        {
            // The title bar is built once here and never replaced, so OnDataContextChanged can
            // always find it as the host's content and rebind it.
            var titleBar = new FlexibleTitleBar();
            titleBar.HorizontalAlignment = HorizontalAlignment.Stretch;
            _host.Content = titleBar;
            _host.HorizontalAlignment = HorizontalAlignment.Stretch;
            Content = _host;
        }

        #endregion

        #region 数据上下文处理

        /// <summary>
        /// DataContext 变化处理
        /// 当标题栏的 ViewModel 变化时，重新绑定标题栏内容
        /// </summary>
        /// <param name="sender">事件发送者（父容器）</param>
        /// <param name="e">依赖属性变化事件参数</param>
        protected override void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // 获取新的标题栏 ViewModel
            if (e.NewValue is MoneyFlowCloudTitleBarViewModel titleBarVM && _host.Content != null)
            {
                // 将内部标题栏的数据上下文设置为标题栏 ViewModel 的核心字段
                if (_host.Content is FrameworkElement titleBar)
                {
                    // The inner bar binds to the wrapped FlexibleTitleBarViewModel, not to the
                    // outer view model, because its slots are defined on that core object.
                    titleBar.DataContext = titleBarVM.TitleBarViewModel;
                }
            }
            else
            {
                // 清空数据上下文
                if (_host.Content is FrameworkElement titleBar)
                {
                    // Any other DataContext, including null, clears the inner bar so it stops
                    // showing slots from a previous view model.
                    titleBar.DataContext = null;
                }
            }
        }

        #endregion
    }
}
