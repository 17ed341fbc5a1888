/*
 * A WPF control that shows a nested tree map of market categories. Around it are combo boxes for
 * grouping, tile area and tile color, a breadcrumb bar for going back up the tree, mouse-wheel
 * zoom with drag panning, and a hover tip hosted in an adorner. When the DataContext changes, it
 * takes an event aggregator from the view model and subscribes to selection, refresh, show-tip and
 * hide-tip events; a selection rebuilds the breadcrumb, resets zoom and hands the subtree to the
 * inner tree map. The floating tip panel is built once and reused, while the adorner around it is
 * rebuilt whenever the control becomes visible on a different adorner layer and removed when the
 * control is hidden. Each combo change resets zoom and publishes a SelectedEvent with the item's
 * text and, for area and color, its field tag.
 */
using Privotec.Core;
using Privotec.DataModel.Business;
using Privotec.EventAggragetor.Abstraction;
using Privotec.UI;
using static Privotec.UI.Theme;
using PrefabComponent.Base;
using PrefabComponent.Business.MarketCloudMap;
using PrefabComponent.Event.NestedTreeMapEvent;
using PrefabComponent.Model;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using PrefabComponent.Util;
using PrefabComponent.Util.Event;

namespace PrefabComponent.UI
{
    /// <summary>
    /// MarketCloudMap.xaml 的交互逻辑
    /// </summary>
    public partial class MarketCloudMap : BasePrefab
    {
        #region Private Members

        /// <summary>
        /// Drag anchor in this control's coordinates; it is moved to the current point on every
        /// mouse move, so each move applies only the delta since the previous one.
        /// </summary>
        private Point startDragPoint;
        private bool isDragging = false;
        /// <summary>
        /// Adorner layer the current adorner was added to; on each visibility change it is compared
        /// with the layer found then to decide whether the adorner must be rebuilt.
        /// </summary>
        private AdornerLayer _overlayLayer;
        private AcrossWrapAdorner _wrapOverlay;
        /// <summary>
        /// Tip panel created once and carried over into every new adorner, so its DataContext and
        /// content survive tab switches.
        /// </summary>
        private AcrossWrap _floatingPanel;
        /// <summary>
        /// Gap passed to the adorner when it positions the tip relative to the cursor and the
        /// control's bounds.
        /// </summary>
        private const double PopMargin = 8;
        #endregion

        #region Public Properties

        /// <summary>
        /// Taken from the view model when the DataContext changes; every subscribe, unsubscribe and
        /// publish goes through it with null-conditional calls, so nothing is sent before a view
        /// model arrives.
        /// </summary>
        public IEventAggregator EventAggregator { get; set; }

        /// <summary>
        /// Size of the floating tip; 220 by 40 by default.
        /// </summary>
        public static readonly DependencyProperty TipsSizeProperty =
            DependencyProperty.Register("TipsSize", typeof(Size), typeof(MarketCloudMap), new PropertyMetadata(new Size(220, 40)));

        /// <summary>
        /// Read only when the panel and its adorner are created, so a later change takes effect on
        /// the next adorner rebuild and not on a tip already showing.
        /// </summary>
        public Size TipsSize
        {
            get => (Size)GetValue(TipsSizeProperty);
            set => SetValue(TipsSizeProperty, value);
        }

        #endregion

        #region Constructor
        public MarketCloudMap()
        {
            // Must run first, because the lines below reach into named elements created by the
            // markup.
            InitializeComponent();
            IsVisibleChanged += OnIsVisibleChanged;  // ✅ 监听可见性变化
            MouseLeave += OnMouseLeave;
            SizeChanged += OnSizeChanged;
            TypeText.Text = Languages.GetCurrentLanguageText("分类");
            AreaText.Text = Languages.GetCurrentLanguageText("面积");
            ColorText.Text = Languages.GetCurrentLanguageText("颜色");
            cbShowAppIcon.Content = Languages.GetCurrentLanguageText("显示公司图标");

            // Only one grouping option exists, and the Market handler publishes its display text
            // with no field tag.
            var type_1 = new ComboBoxItem()
                {Content = Languages.GetCurrentLanguageText("同花顺行业"), IsSelected = true};
            TypeCombo.Items.Add(type_1);
            // Area and color items carry their QuoteField in Tag; the selection handlers and
            // SelectAreaItem/SelectColorItem match and publish by that tag, not by the localized
            // text.
            var area_1 = new ComboBoxItem()
                {Content = Languages.GetCurrentLanguageText("总市值"), IsSelected = true, Tag = QuoteFields.market_capitalization};
            var area_2 = new ComboBoxItem()
                {Content = Languages.GetCurrentLanguageText("成交额"), Tag =QuoteFields.transaction_amount};
            AreaCombo.Items.Add(area_1);
            AreaCombo.Items.Add(area_2);
            var color_1 = new ComboBoxItem()
                {Content = Languages.GetCurrentLanguageText("涨跌幅"), IsSelected = true, Tag = QuoteFields.rise_percentage};
            var color_2 = new ComboBoxItem()
                {Content = Languages.GetCurrentLanguageText("主力净额"), Tag = QuoteFields.DDE_MONEY};
            ColorCombo.Items.Add(color_1);
            ColorCombo.Items.Add(color_2);
        }
        #endregion

        #region Implement Methods

        /// <summary>
        /// ✅ 当组件可见性变化时（如切换 Tab）时
        /// </summary>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Visible: make sure an adorner hosting the tip exists on the current adorner layer.
            // Hidden: take the adorner off its layer.
            if ((bool)e.NewValue == true)
            {
                // The inner tree map must exist before a tip can be shown over it.
                if (NestedTreeMapControl == null) return;

                // 1. 获取当前父容器的装饰层
                AdornerLayer currentDecoratorLayer = AdornerLayer.GetAdornerLayer(this);
                // No adorner layer is found until the control sits in a rendered tree that has
                // one, so the next visibility change tries again.
                if (currentDecoratorLayer == null)
                {
                    // 容器未渲染，直接返回
                    return;
                }

                // 2. 容器变化 → 重新创建（如切换 Tab 回来）
                if (_overlayLayer != currentDecoratorLayer || _wrapOverlay == null)
                {
                    // The old adorner is removed from the layer it was added to.
                    if (_wrapOverlay != null)
                    {
                        // Removed from the layer it was added to, which can differ from the
                        // current one after the control has moved to another container.
                        _overlayLayer?.Remove(_wrapOverlay);
                        _wrapOverlay = null;
                    }

                    // Stored so the next visibility change can tell whether the container changed.
                    _overlayLayer = currentDecoratorLayer;

                    // First use builds the panel with TipsSize and the tip view model. Later uses
                    // detach it from any Panel parent, because a WPF element can have only one
                    // logical parent and the new adorner will host it.
                    if (_floatingPanel == null)
                    {
                        _floatingPanel = new AcrossWrap
                        {
                            Visibility = Visibility.Collapsed,
                            Width = TipsSize.Width,
                            Height = TipsSize.Height,
                        };
                        if (DataContext is MarketCloudMapViewModel viewModel)
                        {
                            // The DataContext is bound only at creation, so a view model set later
                            // does not reach an existing panel.
                            _floatingPanel.DataContext = viewModel.MultiLevelTreeMapViewModel.AcrossViewModel;
                        }
                    }
                    else
                    {
                        (LogicalTreeHelper.GetParent(_floatingPanel) as Panel)?.Children.Remove(_floatingPanel);
                    }

                    // Built around the same panel with the current TipsSize, then added to the
                    // stored layer so it draws above this control.
                    _wrapOverlay = new AcrossWrapAdorner(this, _floatingPanel, TipsSize);
                    _overlayLayer.Add(_wrapOverlay);
                }
                // Each time the control becomes visible, the tip starts hidden.
                HideAcrossWrap();
            }
            else // ✅组件不可见时 - 立即移除装饰层以释放UI和内存
            {
                // Dropping the adorner while hidden leaves _overlayLayer as it is, so on return
                // either the same layer is reused with a fresh adorner or a new layer replaces it.
                if (_overlayLayer != null && _wrapOverlay != null)
                {
                    _overlayLayer.Remove(_wrapOverlay);
                    _wrapOverlay = null;
                }
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            HideAcrossWrap();
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {

        }

        protected override void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a MarketCloudMapViewModel is handled; any other value leaves the aggregator,
            // subscriptions and breadcrumb as they are.
            if (e.NewValue is MarketCloudMapViewModel viewModel)
            {
                // Unsubscribing from the old aggregator first prevents double handlers when the
                // DataContext is set again, and stale ones when the aggregator changes.
                UnSubscribeEvent();
                EventAggregator = viewModel.MultiLevelTreeMapViewModel.EventAggregator;
                SubscribeEvent();
                // Resets the breadcrumb to a single root entry pointing at the whole tree.
                InitBackGridButton(viewModel.MultiLevelTreeMapViewModel.DataModel.TreeData);
            }
        }

        /// <summary>
        /// Show the contextual hover panel when a category tile is hovered.
        /// </summary>
        private void ShowAcrossWrap(TreeNode<IconNodeViewModel> node)
        {
            // Without an adorner (control hidden or not yet rendered) the request is ignored; a
            // null node is ignored as well.
            if (node == null || _wrapOverlay == null)
                return;

            bool showBkIcon = false;
            var iconNodeModel = node.Value.NodeModel;
            // The icon flag comes from the view model's style settings and is false when no view
            // model is set.
            if (DataContext is MarketCloudMapViewModel dataContext)
            {
                showBkIcon = dataContext.MultiLevelTreeMapViewModel.StyleModel.IsShowIcon;
            }

            // Both the cursor and the container rectangle are in this control's coordinates, so
            // the adorner can keep the tip within its bounds using PopMargin.
            Point mousePos = Mouse.GetPosition(this);
            Rect containerRect = new Rect(0, 0, ActualWidth, ActualHeight);

            _wrapOverlay.ShowIcon(iconNodeModel.IconNodeInfo.NodeIcon, showBkIcon, iconNodeModel.NodeName);
            _wrapOverlay.UpdatePosition(mousePos, containerRect, PopMargin);

            _floatingPanel.Visibility = Visibility.Visible;
            _wrapOverlay.Visibility = Visibility.Visible;
            // Tip data is requested only after the tip is shown; the reply is handled outside this
            // control.
            EventAggregator?.Publisher(new RequestTipsDataEvent() { NodeData = node });
            InvalidateVisual();
        }

        /// <summary>
        /// Hide the contextual hover panel.
        /// </summary>
        private void HideAcrossWrap()
        {
            if (_wrapOverlay == null)
                return;

            // Only a visible tip is collapsed, so repeated calls from resize or hide events do
            // nothing.
            if (_wrapOverlay.Visibility == Visibility.Visible)
            {
                _floatingPanel.Visibility = Visibility.Collapsed;
                _wrapOverlay.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Initialize the breadcrumb-style back navigation based on the market tree data.
        /// </summary>
        private void InitBackGridButton(TreeNode<IconNodeViewModel> node)
        {
            // Starts the breadcrumb with one entry: the localized root label paired with the given
            // node.
            List<KeyValuePair<string, TreeNode<IconNodeViewModel>>> buttonList =
                new List<KeyValuePair<string, TreeNode<IconNodeViewModel>>>()
                    {
                    new KeyValuePair<string, TreeNode<IconNodeViewModel>>(Languages.GetCurrentLanguageText("A股全图"), node)
                    };
            AddBackGridButton(buttonList);
        }

        /// <summary>
        /// Build the breadcrumb list from the selected node up to the root for back navigation.
        /// </summary>
        private void CreateButtonList(TreeNode<IconNodeViewModel> selectNodeData)
        {
            var buttonList = new List<KeyValuePair<string, TreeNode<IconNodeViewModel>>>();
            var etfNode = selectNodeData;
            // Walks from the selected node up to the root, collecting name/node pairs. Example:
            // selecting C under B under root A gives C, B, then the root label with A; reversed,
            // the bar reads root > B > C. Selecting the root itself yields only the root entry.
            while (etfNode != null && !etfNode.IsRoot())
            {
                buttonList.Add(new KeyValuePair<string, TreeNode<IconNodeViewModel>>(etfNode.Value.NodeModel.NodeName, etfNode));
                etfNode = etfNode.GetParent();
            }
            // After the loop the variable holds the root, or null if the walk started from null,
            // and it is labelled with the localized root text instead of its node name.
            buttonList.Add(new KeyValuePair<string, TreeNode<IconNodeViewModel>>(Languages.GetCurrentLanguageText("A股全图"), etfNode));

            // Collected leaf-first, so reversing puts the root on the left.
            buttonList.Reverse();

            AddBackGridButton(buttonList);
        }
        
        /// <summary>
        /// Create back navigation buttons based on the breadcrumb model.
        /// </summary>
        private void AddBackGridButton(List<KeyValuePair<string, TreeNode<IconNodeViewModel>>> buttonList)
        {
            //remove pre button
            foreach (var t in BackPanel.Children)
            {
                if (t is Label label)
                {
                    // Handlers are detached before the labels are cleared, so discarded labels no
                    // longer hold delegates to this control.
                    label.MouseLeftButtonDown -= BackButton_Click;
                    label.MouseEnter -= Label_MouseEnter;
                    label.MouseLeave -= Label_MouseLeave;
                }
            }

            BackPanel.Children.Clear();
            //add new button
            foreach (var item in buttonList)
            {
                // Each label keeps its node in Tag for BackButton_Click and shows its name
                // followed by " >".
                var backButton = new Label()
                {
                    Content = (item.Key + " >"),
                    HorizontalAlignment = HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Center,
                    Margin = new Thickness(4, 0, 0, 0),
                    FontSize = 12,
                    Tag = item.Value
                };
                backButton.MouseLeftButtonDown += BackButton_Click;
                backButton.MouseEnter += Label_MouseEnter;
                backButton.MouseLeave += Label_MouseLeave;
                BackPanel.Children.Add(backButton);
            }
        }

        private void Label_MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is Label label)
            {
                // Resource references let the normal (C2) and hover (L3) colors follow theme
                // changes while a label stays on screen.
                label.SetResourceReference(ForegroundProperty, BrushKeys.C2);
            }
        }

        private void Label_MouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is Label label)
            {
                label.SetResourceReference(ForegroundProperty, BrushKeys.L3);
            }
        }

        /// <summary>
        /// Subscribe to map events from other components.
        /// </summary>
        private void SubscribeEvent()
        {
            // Four event types are handled; UnSubscribeEvent removes the same four handlers so the
            // two stay paired.
            EventAggregator?.Subscribe<BasicEvent>(HandlerMapEvent);
            EventAggregator?.Subscribe<RefreshEvent>(HandlerRefreshEvent);
            EventAggregator?.Subscribe<ShowTipsDataEvent>(HandlerShowTipsEvent);
            EventAggregator?.Subscribe<HideTipsEvent>(HandlerHideTipsEvent);
        }

        /// <summary>
        /// Cancel event subscriptions between all components.
        /// </summary>
        public void UnSubscribeEvent()
        {
            EventAggregator?.Unsubscribe<BasicEvent>(HandlerMapEvent);
            EventAggregator?.Unsubscribe<RefreshEvent>(HandlerRefreshEvent);
            EventAggregator?.Unsubscribe<ShowTipsDataEvent>(HandlerShowTipsEvent);
            EventAggregator?.Unsubscribe<HideTipsEvent>(HandlerHideTipsEvent);
        }


        private void HandlerRefreshEvent(RefreshEvent agrEvent)
        {
            // Invoke runs synchronously on the UI thread. IsInit is cleared first, so layout is
            // recomputed from the current node data before the redraw.
            this.Dispatcher.Invoke(() =>
            {
                NestedTreeMapControl.IsInit = false;
                NestedTreeMapControl.HandleCalcLayout(NestedTreeMapControl.TreeMapNodeData);
                NestedTreeMapControl.InvalidateVisual();
            });
        }

        private void HandlerHideTipsEvent(HideTipsEvent agrEvent)
        {
            this.Dispatcher.Invoke(() =>
            {
                // Marshalled to the UI thread because it changes element visibility.
                HideAcrossWrap();
            });
        }

        private void HandlerShowTipsEvent(ShowTipsDataEvent agrEvent)
        {
            ShowAcrossWrap(agrEvent.NodeData);
        }

        /// <summary>
        /// Respond to a node selection event on the map and show the selected subtree.
        /// </summary>
        private void HandlerMapEvent(BasicEvent argEvent)
        {
            // Order matters: title and breadcrumb first, then zoom reset, then the new subtree is
            // handed to the tree map.
            TreeNode<IconNodeViewModel> selectNodeData = argEvent.SelectNodeData;
            IconNodeModel iconNodeModelData = selectNodeData.Value.NodeModel;
            NestedTreeMapControl.Title = iconNodeModelData.NodeName;
            CreateButtonList(selectNodeData);
            ResetScale();
            NestedTreeMapControl.TreeMapNodeData = selectNodeData;
        }
        private void ResetScale()
        {
            // Scale back to 1 and translation back to 0 so a new subtree is shown unzoomed. The
            // null checks allow calls before the transforms exist.
            if (ScaleTransform != null)
            {
                ScaleTransform.ScaleX = 1.0;
                ScaleTransform.ScaleY = 1.0;
            }
            if (TranslateTransform != null)
            {
                TranslateTransform.X = 0.0;
                TranslateTransform.Y = 0.0;
            }

            // Forces a synchronous layout pass so sizes are current before anything reads them.
            InvalidateMeasure();
            UpdateLayout();
        }
        /// <summary>
        /// Handle click on a breadcrumb or back button.
        /// </summary>
        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Label backButton)
            {
                // The label's Tag holds the node it stands for. Clicking makes that node the
                // displayed subtree and cuts the breadcrumb back to it.
                if (backButton.Tag is TreeNode<IconNodeViewModel> iconNodeModel)
                {
                    var parentIconNodeModel = iconNodeModel.GetParent();
                    // The root, having no parent, gets an empty title; any other node shows its
                    // name with " >" appended.
                    NestedTreeMapControl.Title = parentIconNodeModel == null ? string.Empty : FormatTitle(iconNodeModel.Value.NodeModel.NodeName);
                    NestedTreeMapControl.TitleBackGroundKey = BrushKeys.Transparent;
                    NestedTreeMapControl.TreeMapNodeData = iconNodeModel;
                    CreateButtonList(iconNodeModel);
                    ResetScale();
                }
            }
        }

        /// <summary>
        /// Appends the same " &gt;" separator that the breadcrumb labels use.
        /// </summary>
        private string FormatTitle(string title)
        {
            return title = title + " >";
        }

        private void ZoomGrid_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
                return;
            // The start point is in this control's coordinates, matching the points read in
            // ZoomGrid_OnMouseMove.
            startDragPoint = e.GetPosition(this);
            isDragging = true;
            // Capture keeps move and up events coming to the grid even when the cursor leaves it,
            // so a drag always ends.
            ZoomGrid.CaptureMouse();
        }

        private void ZoomGrid_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!isDragging)
                return;
            isDragging = false;
            // Releases the capture taken on mouse down; nothing happens unless a drag was started.
            ZoomGrid.ReleaseMouseCapture();
        }

        private void ZoomGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            Point mousePos = e.GetPosition(ZoomGrid);

            double oldScaleX = ScaleTransform.ScaleX;
            double oldScaleY = ScaleTransform.ScaleY;

            // Each wheel event changes scale by a fixed 0.1 whatever its Delta, and scale stays
            // within 1 to 10, so at 10.0 further zoom-in does nothing.
            double scaleFactor = e.Delta > 0 ? 0.1 : -0.1;
            double newScaleX = Math.Max(1.0, Math.Min(10.0, oldScaleX + scaleFactor));
            double newScaleY = Math.Max(1.0, Math.Min(10.0, oldScaleY + scaleFactor));

            // Gives the content coordinate under the cursor at the old scale. Shifting the
            // translation by that coordinate times the scale change keeps the point under the
            // cursor. Example: mouse 200, translate 0, scale 1 to 1.1 gives offset 200; translate
            // becomes -(220 - 200) = -20, and -20 + 200 × 1.1 = 200.
            double offsetX = (mousePos.X - TranslateTransform.X) / oldScaleX;
            double offsetY = (mousePos.Y - TranslateTransform.Y) / oldScaleY;
            double newOffsetX = offsetX * newScaleX;
            double newOffsetY = offsetY * newScaleY;

            TranslateTransform.X -= newOffsetX - offsetX * oldScaleX;
            TranslateTransform.Y -= newOffsetY - offsetY * oldScaleY;

            ScaleTransform.ScaleX = newScaleX;
            ScaleTransform.ScaleY = newScaleY;
            // Clamping runs after the new scale is set, so the pan limits use the enlarged size.
            ConstrainToBoundaries();
            Size containerSize = new Size(ZoomGrid.ActualWidth, ZoomGrid.ActualHeight);
            // The tree map gets the final scale and clamped translation so its floating box
            // follows the zoom.
            NestedTreeMapControl.UpdateFloatingBoxPosition(containerSize, newScaleX, newScaleY, TranslateTransform.X, TranslateTransform.Y);

        }

        private void ZoomGrid_OnMouseMove(object sender, MouseEventArgs e)
        {
            // Panning works only when zoomed in; at scale 1 the content fills the grid and has no
            // room to move.
            if (!isDragging || ScaleTransform.ScaleX <= 1.0)
                return;
            Point currentPoint = e.GetPosition(this);
            double offsetX = currentPoint.X - startDragPoint.X;
            double offsetY = currentPoint.Y - startDragPoint.Y;

            TranslateTransform.X += offsetX;
            TranslateTransform.Y += offsetY;

            startDragPoint = currentPoint;

            ConstrainToBoundaries();
        }

        /// <summary>
        /// Keeps translation between (viewport minus enlarged size) and 0 on each axis. Example:
        /// width 500 at scale 2 gives enlarged 1000, so X stays within -500 to 0; at scale 1 the
        /// range is 0 to 0.
        /// </summary>
        private void ConstrainToBoundaries()
        {
            // 计算画布放大后的尺寸
            double enlargedWidth = ZoomGrid.ActualWidth * ScaleTransform.ScaleX;
            double enlargedHeight = ZoomGrid.ActualHeight * ScaleTransform.ScaleY;
            double canvasWidth = ZoomGrid.ActualWidth;
            double canvasHeight = ZoomGrid.ActualHeight;

            // 限制水平方向的偏移量
            if (TranslateTransform.X > 0)
            {
                // 画布左边缘不能超出外层 Canvas 左边缘
                TranslateTransform.X = 0;
            }
            else if (TranslateTransform.X < canvasWidth - enlargedWidth)
            {
                // 画布右边缘不能超出外层 Canvas 右边缘
                TranslateTransform.X = canvasWidth - enlargedWidth;
            }

            // 限制垂直方向的偏移量
            if (TranslateTransform.Y > 0)
            {
                // 画布上边缘不能超出外层 Canvas 上边缘
                TranslateTransform.Y = 0;
            }
            else if (TranslateTransform.Y < canvasHeight - enlargedHeight)
            {
                // 画布下边缘不能超出外层 Canvas 下边缘
                TranslateTransform.Y = canvasHeight - enlargedHeight;
            }
        }

        /// <summary>
        /// Selection of the classification used to group the map.
        /// </summary>
        private void MarketRange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox comboBox)
            {
                if (comboBox.SelectedItem is ComboBoxItem items)
                {
                    // Any change of grouping, area or color resets zoom first, so the redrawn map
                    // starts unzoomed.
                    ResetScale();
                    var content = items.Content.ToString();
                    // The grouping event carries only the display text, with no DataId.
                    EventAggregator?.Publisher(new SelectedEvent()
                    {
                        Type = ComboxType.Market,
                        SelectedName = content
                    });
                }
            }
        }
        /// <summary>
        /// Selection of the field that sets the tile area (market capitalization or turnover).
        /// </summary>
        private void Area_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox comboBox)
            {
                if (comboBox.SelectedItem is ComboBoxItem items)
                {
                    ResetScale();
                    var content = items.Content.ToString();
                    // DataId is the item's QuoteField tag, or null if the tag is not a QuoteField.
                    EventAggregator?.Publisher(new SelectedEvent()
                    {
                        Type = ComboxType.Area,
                        SelectedName = content,
                        DataId = items.Tag as QuoteField
                    });
                }
            }
        }

        public void SelectAreaItem(QuoteField quoteField)
        {
            foreach (var item in AreaCombo.Items)
            {
                if (item is ComboBoxItem comboxBoxItem)
                {
                    // Marks the item whose tag equals the given field as selected. If nothing
                    // matches, the current selection stays; if several match, the last one wins.
                    if (comboxBoxItem.Tag is QuoteField field && field == quoteField)
                    {
                        comboxBoxItem.IsSelected = true;
                    }
                        
                }
            }
        }

        public void SelectColorItem(QuoteField quoteField)
        {
            foreach (var item in ColorCombo.Items)
            {
                if (item is ComboBoxItem comboxBoxItem)
                {
                    // Same matching as SelectAreaItem, applied to the color combo.
                    if (comboxBoxItem.Tag is QuoteField field && field == quoteField)
                    {
                        comboxBoxItem.IsSelected = true;
                    }
                }
            }
        }




        /// <summary>
        /// Selection of the field that sets the tile color (price change or main net amount).
        /// </summary>
        private void Color_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (sender is ComboBox comboBox)
            {
                if (comboBox.SelectedItem is ComboBoxItem items)
                {
                    ResetScale();
                    var content = items.Content.ToString();
                    // Published like the area event, with the color field's tag as DataId.
                    EventAggregator?.Publisher(new SelectedEvent()
                    {
                        Type = ComboxType.Color,
                        SelectedName = content,
                        DataId = items.Tag as QuoteField
                    });
                }
            }
        }

        public void OnThemeChanged()
        {
            // The view model's palette is reset first, then the tree map recomputes its colors
            // from the new theme.
            if (DataContext is MarketCloudMapViewModel dataContext)
            {
                dataContext.MultiLevelTreeMapViewModel.ColorPaletteViewModel.SetColorPalette();
            }
            NestedTreeMapControl.HandleThemeColorChanged();
        }

        #endregion
    }
}
