/*
 * Code-behind for a prefab view that passes two mouse clicks on to its view model: a border click
 * selects an ETF through ByETFCommand, and a text block click jumps through JumpCommand. Each
 * handler does nothing when DataContext is null or is not a HotThemeBlockStockViewModel.
 */
using PrefabComponent.Base;
using PrefabComponent.Business.HotTheme.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PrefabComponent.Business.HotTheme.View
{
    /// <summary>
    /// HotThemeBlockStockView.xaml 的交互逻辑
    /// </summary>
    public partial class HotThemeBlockStockView : BasePrefab
    {
        public HotThemeBlockStockView()
        {
            InitializeComponent();
        }

        #region 事件
        /// <summary>
        /// 选中ETF
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void OnBorderClick(object sender, MouseButtonEventArgs e)
        {
            if (!(this.DataContext is HotThemeBlockStockViewModel viewModel))
                return;

            viewModel.ByETFCommand();
        }

        /// <summary>
        /// 个股跳转
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void OnTextBlockClick(object sender, MouseButtonEventArgs e)
        {
            if (!(this.DataContext is HotThemeBlockStockViewModel viewModel))
                return;

            // Marking the routed mouse event handled stops it bubbling to enclosing elements, so
            // if the text block sits inside the border, the jump does not also trigger the ETF
            // selection.
            e.Handled = true;
            viewModel.JumpCommand();
        }
        #endregion

    }
}
