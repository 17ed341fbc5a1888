/*
 * Shows or collapses the chart's title row from a bound flag, and passes mouse-wheel input from an
 * inner scroll viewer up to its parent. Each change of data context rebinds IsShowTitle to
 * DataModel.TitleStyle.IsShowTitle on the new context, and the property's change callback then
 * sets the title row's height.
 */
using System.Windows.Input;

namespace PrefabComponent.UI
{
    /// <summary>
    /// BidirectionalBarChart.xaml 的交互逻辑
    /// </summary>
    public partial class BidirectionalBarChart
    {
        // DP
        public static readonly System.Windows.DependencyProperty IsShowTitleProperty =
            System.Windows.DependencyProperty.Register(nameof(IsShowTitle),
                                                        typeof(bool),
                                                        typeof(BidirectionalBarChart),
                                                        new System.Windows.PropertyMetadata(false, (d, e) => OnShowTitle(d, e)));
        public bool IsShowTitle
        {
            get
            {
                return (bool)GetValue(IsShowTitleProperty);
            }
            set
            {
                SetValue(IsShowTitleProperty, value);
            }
        }
        /// <summary>
        /// This runs only when the value actually changes, so while the bound flag stays at the
        /// default false the title row keeps the height it was given in markup.
        /// </summary>
        private static void OnShowTitle(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (d is BidirectionalBarChart bidi)
            {
                bidi.ShowTitle((bool)e.NewValue);
            }
        }

        public void ShowTitle(bool isShow)
        {
            // Auto sizes the row to its content, and a zero height collapses it without removing
            // its elements.
            TitleGrid.Height = isShow ? new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto) : new System.Windows.GridLength(0);
        }

        public BidirectionalBarChart()
        {
            InitializeComponent();
        }

        public override void HandleThemeColorChanged()
        {
        }

        protected override void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            SetupBindings(e.NewValue);
        }

        private void SetupBindings(object? newDataContext)
        {
            SetBinding(IsShowTitleProperty, "DataModel.TitleStyle.IsShowTitle", newDataContext, System.Windows.Data.BindingMode.Default);
        }

        /// <summary>
        /// 滚动视图内部子控件滚动到顶部/底部时鼠标滚轮继续滚动即可带动外部滚动条滚动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!e.Handled)
            {
                // The original event is marked handled so the inner viewer does not scroll. A copy
                // with the same delta is then raised on the logical parent, and if Parent is not a
                // UIElement the wheel input is simply consumed.
                e.Handled = true;
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;
                (((System.Windows.FrameworkElement)sender).Parent as System.Windows.UIElement)?.RaiseEvent(eventArg);
            }
        }
    }
}
