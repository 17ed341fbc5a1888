/*
 * Shows a list of option view models as OptionControl buttons in a wrap panel, recreating all of
 * them whenever any dependency property changes. When the DataContext becomes an OptionViewModel,
 * those properties are bound to it, so a new context rebuilds the panel. Clicking an item removes
 * it and hands its view model to ItemCommand, unless the panel is down to its minimum count, in
 * which case ShowMidTip is raised instead. A dotted line drawn over the grid marks where the first
 * SplitRow rows end; only while that line is visible does the minimum count apply.
 */
using PrefabComponent.Base;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;

namespace PrefabComponent.UI
{
    /// <summary>
    /// OptionPanel.xaml 的交互逻辑
    /// </summary>
    public partial class OptionPanel : BasePrefab
    {
        /// <summary>
        /// Receives the view model of an item that a click has just removed from this panel.
        /// </summary>
        public Action<OptionItemViewModel> ItemCommand;
        /// <summary>
        /// Raised instead of a removal when the click would take the panel to or below
        /// MinimumItemCount.
        /// </summary>
        public Action ShowMidTip;
        /// <summary>
        /// Set by the first click removal and never cleared here, so IsChanged stays true for the
        /// panel's lifetime.
        /// </summary>
        private bool _isOptionChanged = false;
        /// <summary>
        /// Attached to the wrap panel in the constructor; its own IsChanged is folded into this
        /// panel's IsChanged.
        /// </summary>
        private readonly DragWrapPanelBehavior _dragHandler = new DragWrapPanelBehavior();
        /// <summary>
        /// A one-pixel-high rectangle stroked with a dash pattern of 1 on and 4 off; it stays
        /// collapsed until UpdateUI shows it.
        /// </summary>
        private readonly Rectangle _dotLine = new Rectangle
        {
            IsEnabled = true,
            Height = 1,
            StrokeDashArray = new DoubleCollection { 1, 4 },
            VerticalAlignment = VerticalAlignment.Top,
            Visibility = Visibility.Collapsed
        };

        #region Dependency Property

        /// <summary>
        /// Every property in this region uses OnDataChanged, so any change, including each binding
        /// set on a new DataContext, clears and rebuilds all option controls. Column defaults to 2.
        /// </summary>
        public static readonly DependencyProperty ColumnProperty = DependencyProperty.Register(
            "Column", typeof(int), typeof(OptionPanel), new PropertyMetadata(2, OnDataChanged));
        public int Column
        {
            get { return (int)GetValue(ColumnProperty); }
            set { SetValue(ColumnProperty, value); }
        }

        /// <summary>
        /// Number of item rows above the dotted line; together with Column it sets the minimum item
        /// count. Defaults to 3.
        /// </summary>
        public static readonly DependencyProperty SplitRowProperty = DependencyProperty.Register(
            "SplitRow", typeof(int), typeof(OptionPanel), new PropertyMetadata(3, OnDataChanged));
        public int SplitRow
        {
            get { return (int)GetValue(SplitRowProperty); }
            set { SetValue(SplitRowProperty, value); }
        }

        /// <summary>
        /// Copied into each OptionControl when it is created, so a change only reaches existing
        /// items through the rebuild.
        /// </summary>
        public static readonly DependencyProperty DragableProperty = DependencyProperty.Register(
            "Dragable", typeof(bool), typeof(OptionPanel), new PropertyMetadata(false, OnDataChanged));
        public bool Dragable
        {
            get { return (bool)GetValue(DragableProperty); }
            set { SetValue(DragableProperty, value); }
        }

        public static readonly DependencyProperty IconGeometryKeyProperty = DependencyProperty.Register(
            "IconGeometryKey", typeof(string), typeof(OptionPanel), new PropertyMetadata(String.Empty, OnDataChanged));
        public string IconGeometryKey
        {
            get { return (string)GetValue(IconGeometryKeyProperty); }
            set { SetValue(IconGeometryKeyProperty, value); }
        }

        public static readonly DependencyProperty NormalBackgroundKeyProperty = DependencyProperty.Register(
            "NormalBackgroundKey", typeof(string), typeof(OptionPanel), new PropertyMetadata(null, OnDataChanged));
        public string NormalBackgroundKey
        {
            get { return (string)GetValue(NormalBackgroundKeyProperty); }
            set { SetValue(NormalBackgroundKeyProperty, value); }
        }

        public static readonly DependencyProperty HoverBackgroundKeyProperty = DependencyProperty.Register(
            "HoverBackgroundKey", typeof(string), typeof(OptionPanel), new PropertyMetadata(null, OnDataChanged));
        public string HoverBackgroundKey
        {
            get { return (string)GetValue(HoverBackgroundKeyProperty); }
            set { SetValue(HoverBackgroundKeyProperty, value); }
        }

        public static readonly DependencyProperty NormalBorderBrushKeyProperty = DependencyProperty.Register(
            "NormalBorderBrushKey", typeof(string), typeof(OptionPanel), new PropertyMetadata(null, OnDataChanged));
        public string NormalBorderBrushKey
        {
            get { return (string)GetValue(NormalBorderBrushKeyProperty); }
            set { SetValue(NormalBorderBrushKeyProperty, value); }
        }

        public static readonly DependencyProperty HoverBorderBrushKeyProperty = DependencyProperty.Register(
            "HoverBorderBrushKey", typeof(string), typeof(OptionPanel), new PropertyMetadata(null, OnDataChanged));
        public string HoverBorderBrushKey
        {
            get { return (string)GetValue(HoverBorderBrushKeyProperty); }
            set { SetValue(HoverBorderBrushKeyProperty, value); }
        }

        public static readonly DependencyProperty HoverForegroundKeyProperty = DependencyProperty.Register(
            "HoverForegroundKey", typeof(string), typeof(OptionPanel), new PropertyMetadata(null, OnDataChanged));
        public string HoverForegroundKey
        {
            get { return (string)GetValue(HoverForegroundKeyProperty); }
            set { SetValue(HoverForegroundKeyProperty, value); }
        }

        public static readonly DependencyProperty NormalForegroundKeyProperty = DependencyProperty.Register(
            "NormalForegroundKey", typeof(string), typeof(OptionPanel), new PropertyMetadata(null, OnDataChanged));
        public string NormalForegroundKey
        {
            get { return (string)GetValue(NormalForegroundKeyProperty); }
            set { SetValue(NormalForegroundKeyProperty, value); }
        }

        /// <summary>
        /// Applied to every control, and its vertical and horizontal parts also enter the dotted
        /// line's offset and width.
        /// </summary>
        public static readonly DependencyProperty ItemMarginProperty = DependencyProperty.Register(
            "ItemMargin", typeof(Thickness), typeof(OptionPanel), new PropertyMetadata(default(Thickness), OnDataChanged));
        public Thickness ItemMargin
        {
            get { return (Thickness)GetValue(ItemMarginProperty); }
            set { SetValue(ItemMarginProperty, value); }
        }

        /// <summary>
        /// Only assigning a different list triggers a rebuild; adding to or removing from the same
        /// List instance raises no property change.
        /// </summary>
        public static readonly DependencyProperty DataItemsProperty = DependencyProperty.Register(
            "DataItems", typeof(List<OptionItemViewModel>), typeof(OptionPanel), new PropertyMetadata(null, OnDataChanged));
        public List<OptionItemViewModel> DataItems
        {
            get { return (List<OptionItemViewModel>)GetValue(DataItemsProperty); }
            set { SetValue(DataItemsProperty, value); }
        }

        public static readonly DependencyProperty IsShowSplitLineProperty = DependencyProperty.Register(
            "IsShowSplitLine", typeof(bool), typeof(OptionPanel), new PropertyMetadata(false, OnDataChanged));
        public bool IsShowSplitLine
        {
            get { return (bool)GetValue(IsShowSplitLineProperty); }
            set { SetValue(IsShowSplitLineProperty, value); }
        }


        #endregion

        /// <summary> 最小项目数 </summary>
        public int MinimumItemCount
        {
            get
            {
                // IsVisible is also false while the panel itself is not shown, so the limit is off
                // then as well.
                if (_dotLine?.IsVisible != true)
                    return 0;
                // Example: SplitRow 3 and Column 2 give 6, so clicks are refused once the panel
                // holds 6 or fewer items.
                return SplitRow * Column;
            }
        }

        /// <summary> 本次操作是否进行了更改 </summary>
        public bool IsChanged => _dragHandler.IsChanged || _isOptionChanged;

        /// <summary> 构造 </summary>
        public OptionPanel()
        {
            // Must come first so that _wrappanel and _grid exist before the behavior and the
            // dotted line use them.
            InitializeComponent();

            _dragHandler.Attach(_wrappanel);
            InitDotLine();

            DataContextChanged += OnDataContextChangeHandler;
        }

        private void InitDotLine()
        {
            // The line sits in row 0 with a z-index of 999 so it draws above the items. Its stroke
            // is a resource reference, so it follows theme changes.
            _grid.Children.Add(_dotLine);

            Grid.SetRow(_dotLine, 0);
            Panel.SetZIndex(_dotLine, 999);
            _dotLine.SetResourceReference(Shape.StrokeProperty, Privotec.UI.BrushKeys.Gray9);
        }

        private void OnDataContextChangeHandler(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(e.NewValue is OptionViewModel optionViewModel))
                return;

            SetBinding(ColumnProperty, "Column", optionViewModel, BindingMode.Default);
            SetBinding(DragableProperty, "Dragable", optionViewModel, BindingMode.Default);
            SetBinding(IconGeometryKeyProperty, "IconGeometryKey", optionViewModel, BindingMode.Default);
            SetBinding(NormalBackgroundKeyProperty, "NormalBackgroundKey", optionViewModel, BindingMode.Default);
            SetBinding(HoverBackgroundKeyProperty, "HoverBackgroundKey", optionViewModel, BindingMode.Default);
            SetBinding(NormalBorderBrushKeyProperty, "NormalBorderBrushKey", optionViewModel, BindingMode.Default);
            SetBinding(HoverBorderBrushKeyProperty, "HoverBorderBrushKey", optionViewModel, BindingMode.Default);
            SetBinding(HoverForegroundKeyProperty, "HoverForegroundKey", optionViewModel, BindingMode.Default);
            SetBinding(NormalForegroundKeyProperty, "NormalForegroundKey", optionViewModel, BindingMode.Default);
            SetBinding(ItemMarginProperty, "ItemMargin", optionViewModel, BindingMode.Default);
            // DataItems is bound to OptionCurrent rather than to a property of the same name. Each
            // of these bindings can fire OnDataChanged, so the panel may be rebuilt several times
            // during this sequence.
            SetBinding(DataItemsProperty, "OptionCurrent", optionViewModel, BindingMode.Default);
            SetBinding(IsShowSplitLineProperty, "IsShowSplitLine", optionViewModel, BindingMode.Default);
        }

        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is OptionPanel optionPanel)
                optionPanel.UpdateUI();
        }

        /// <summary> 构建UI </summary>
        public void UpdateUI()
        {
            // The panel is recreated from DataItems, so any drag reordering or click removals
            // shown before this are replaced by the list's current contents.
            _wrappanel.Children.Clear();
            DataItems?.ForEach(item => AddOptionItem(item));
            if (IsShowSplitLine && _wrappanel.Children.Count > 0)
            {
                (_wrappanel.Children[0] as OptionControl).Loaded += (s, e) =>
                {
                    // Example: SplitRow 3, a control height of 30 and top/bottom margins of 4 give
                    // a top offset of 3 × (30 + 8) = 114.
                    _dotLine.Margin = new Thickness(0, SplitRow * ((_wrappanel.Children[0] as OptionControl).ActualHeight + ItemMargin.Top + ItemMargin.Bottom), 0, 0);
                };
                // Reads ActualWidth now, so before the first layout pass it is 0 and the width is
                // only the horizontal margins.
                _dotLine.Width = _wrappanel.ActualWidth * 2 + ItemMargin.Left + ItemMargin.Right;
                _dotLine.Visibility = Visibility.Visible;
            }
            else
            {
                _dotLine.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary> 获取中的所有tag项(string类型) </summary>
        public List<object> GetOptionItems()
        {
            // Reads each child's Tag in the current visual order, so the result reflects drags and
            // click removals, not DataItems.
            return _wrappanel.Children.Cast<UIElement>().Select(item => (item as OptionControl).Tag).ToList();
        }

        /// <summary> 添加选项的按钮 </summary>
        public void AddOptionItem(OptionItemViewModel itemViewModel)
        {
            // Property values are copied at creation time; later changes reach the controls only
            // through the rebuild in UpdateUI.
            var optionControl = new OptionControl()
            {
                Margin = ItemMargin,
                NormalBackgroundKey = NormalBackgroundKey,
                HoverBackgroundKey = HoverBackgroundKey,
                NormalBorderBrushKey = NormalBorderBrushKey,
                HoverBorderBrushKey = HoverBorderBrushKey,
                HoverForegroundKey = HoverForegroundKey,
                NormalForegroundKey = NormalForegroundKey,
                OptionContent = itemViewModel.Content,
                IconGeometryKey = IconGeometryKey,
                Tag = itemViewModel.Tag,
                dragable = Dragable,
                Dragable = Dragable,
            };
            optionControl.OptionAction = () =>
            {
                // A control that has already left the panel also shows the tip instead of being
                // removed and reported a second time.
                if (!_wrappanel.Children.Contains(optionControl) || MinimumItemCount >= _wrappanel.Children.Count)
                {
                    ShowMidTip?.Invoke();
                }
                else
                {
                    // The flag is set before removal and before ItemCommand runs, so a handler
                    // that checks IsChanged already sees true.
                    _isOptionChanged = true;
                    _wrappanel.Children.Remove(optionControl);
                    ItemCommand?.Invoke(itemViewModel);
                }
            };
            _wrappanel.Children.Add(optionControl);
        }

        /// <summary>
        /// Example: an actual width of 400 with Column 2 gives an ItemWidth of 200, so two items
        /// fit in each row.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // 刷新WrapPanel
            _wrappanel.ItemWidth = _wrappanel.ActualWidth / Column;
        }
    }
}
