/*
 * Builds the component's two-row layout in code. The title bar sits on an auto-sized row and the
 * word cloud fills the rest. The panel view model's two child view models are routed to the two
 * hosted views by hand. That assignment runs both when the panel's DataContext changes and again
 * on Loaded, so the children get their view models whichever of the two comes first.
 */
using PrefabComponent.Base;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PrefabComponent;

namespace PrefabComponent
{
    /// <summary>
    /// 资金流向云组件总视图（上下两段：顶栏 + 词云）
    /// ▶ ContentPresenter DataContext 与 Shell DataContext 脱节 —— DataContext 变化及 Loaded 后显式给 TitleBarHost / CloudHost 赋值。
    /// </summary>
    public class MoneyFlowCloudPanelView : BasePrefab
    {
        // === 顶栏（标题栏 + 指标切换） ===
        public MoneyFlowCloudTitleBarView TitleBarHost { get; } = new MoneyFlowCloudTitleBarView();

        // === 内容区：流入/流出词云 ===
        public MoneyFlowCloudView CloudHost { get; } = new MoneyFlowCloudView();

        public MoneyFlowCloudPanelView()
        {
            // 顶栏 Auto + 词云 *
            var root = new Grid();
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            System.Windows.Controls.Grid.SetRow(TitleBarHost, 0);
            System.Windows.Controls.Grid.SetRow(CloudHost, 1);

            root.Children.Add(TitleBarHost);
            root.Children.Add(CloudHost);

            // A transparent brush, unlike a null background, keeps the empty parts of the cloud
            // area hit-testable in WPF.
            CloudHost.Background = Brushes.Transparent;
            Content = root;

            DataContextChanged += OnPanelDataContextChanged;
            // Repeats the assignment once loaded. It is harmless if the change handler already
            // ran, since the same objects are assigned again.
            Loaded += (s, e) => ReassignChildDataContexts();
        }

        /// <summary>主题色切换</summary>
        public override void HandleThemeColorChanged()
        {
            base.HandleThemeColorChanged();
        }

        private void OnPanelDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Any other DataContext, including null, leaves the children's current
                // DataContexts as they were.
                if (e.NewValue is MoneyFlowCloudPanelViewModel vm)
                {
                    TitleBarHost.DataContext = vm.TitleBarViewModel;
                    CloudHost.DataContext = vm.ContentViewModel;
                }
            }
            catch { }
        }

        private void ReassignChildDataContexts()
        {
            try
            {
                // Reads the current DataContext rather than an event value, so it also covers a
                // view model set before this point.
                if (DataContext is MoneyFlowCloudPanelViewModel vm)
                {
                    TitleBarHost.DataContext = vm.TitleBarViewModel;
                    CloudHost.DataContext = vm.ContentViewModel;
                }
            }
            catch { }
        }
    }
}
