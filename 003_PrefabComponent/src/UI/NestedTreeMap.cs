/*
 * Draws a nested treemap by hand in WPF from a bound tree of icon nodes. When the tree data
 * changes, or 100 ms after the last resize, layout places the top-level nodes and recurses into
 * their children. It stores item, title, content and border rectangles on each node's model, loads
 * leaf icons from a zip cache and then invalidates. OnRender draws only from those stored
 * rectangles, and hit testing reads the same rectangles, so both need a finished layout. Mouse
 * moves keep a selection path of up to three levels, which drives selection borders and a delayed
 * tooltip event. Clicks, double-clicks and mouse-leave publish events through the aggregator taken
 * from the view model in DataContext.
 */
using Privotec.EventAggragetor.Abstraction;
using Privotec.UI;
using OxyPlot;
using PrefabComponent.Base;
using PrefabComponent.Business.MarketCloudMap;
using PrefabComponent.Event.NestedTreeMapEvent;
using PrefabComponent.Model;
using PrefabComponent.Util;
using PrefabComponent.Util.Event;
using PrefabComponent.Util.Tools;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Point = System.Windows.Point;

namespace PrefabComponent.UI
{
    /// <summary>
    /// Builds its geometry in HandleCalcLayout and paints it in OnRender instead of using child
    /// visuals, so every visual change comes from a relayout or an InvalidateVisual call.
    /// </summary>
    public class NestedTreeMap : BasePrefab
    {
        #region 属性

        /// <summary>
        /// Horizontal inset that FixTitlePost adds before a title's text, but only when the title
        /// rectangle is at least this much wider than the text.
        /// </summary>
        private const double TitlePadding = 4.0d;
        private readonly TaskQueue _taskQueue;
        /// <summary>
        /// Written in DrawParentNode during render and read in ProcessNode during layout for root
        /// titles, so a layout uses the brush left by the last render; it is null before the first
        /// render.
        /// </summary>
        private Brush _titleTextBrush;

        /// <summary>
        /// Maps a "&lt;code&gt;.png" zip entry name to the leaf node waiting for that icon.
        /// CalcLayout clears it, CalcNodeRect fills it, and ReadPngAsImageSourceFromZip consumes
        /// it. When two nodes share a code, only the first node is kept.
        /// </summary>
        private readonly Dictionary<string, TreeNode<IconNodeViewModel>> _requestIconList =
            new Dictionary<string, TreeNode<IconNodeViewModel>>();

        /// <summary>
        /// One renderer shared by all leaves; DrawChildNode reassigns its IconNodeInfo and
        /// IsShowIcon before each Render call.
        /// </summary>
        private readonly IconNodeRenderer _iconNodeRenderer = new IconNodeRenderer();
        /// <summary>
        /// Reentrancy guard for HandleCalcLayout; a layout request that arrives while one is
        /// running is dropped, not queued.
        /// </summary>
        private bool _isCalculatingLayout = false;
        /// <summary>
        /// Delays the tooltip event by 300 ms after the hovered target changes.
        /// </summary>
        private DispatcherTimer _popupTimer;
        private DispatcherTimer _refreshTimer;
        /// <summary>
        /// Debounces size changes so that layout runs once, 100 ms after the last resize.
        /// </summary>
        private DispatcherTimer _resizeTimer;
        /// <summary>
        /// Hover path: top-level node under the pointer, then its child under the pointer, then
        /// that child's child. HitTestNodes keeps them consistent and the draw methods use them to
        /// mark selection.
        /// </summary>
        private TreeNode<IconNodeViewModel> _selectNode0;
        private TreeNode<IconNodeViewModel> _selectNode1;
        private TreeNode<IconNodeViewModel> _selectNode2;
        /// <summary>
        /// Top-level nodes from the last layout. While it is null, rendering and every hit test
        /// return early.
        /// </summary>
        private List<TreeNode<IconNodeViewModel>> _outputItems;
        /// <summary>
        /// Deepest hovered node for which a tooltip was scheduled; it lets HitTestNodes detect a
        /// change of target.
        /// </summary>
        private TreeNode<IconNodeViewModel> _lastSelectNode;
        private Point _lastMousePosition;
        
        /// <summary>
        /// Shared across nodes: ProcessNode sets it to 17 for a root and 15 otherwise just before
        /// SetNodeRects and CreateRects read it, so it always holds the value for the node being
        /// processed.
        /// </summary>
        private double TitleHeight { get; set; } = 20;

        /// <summary>
        /// Supplied by the NestedTreeMapViewModel in DataContext; every publish uses ?. so a
        /// missing aggregator silently drops events.
        /// </summary>
        public IEventAggregator EventAggregator { get; set; }

        #endregion

        #region 依赖属性
        
        /// <summary>
        /// Only this property triggers a relayout; the style properties below only invalidate, so
        /// their new values show up after the next layout.
        /// </summary>
        public static readonly DependencyProperty TreeMapNodeDataProperty =
            DependencyProperty.Register(nameof(TreeMapNodeData), typeof(TreeNode<IconNodeViewModel>),
                typeof(NestedTreeMap),
                new PropertyMetadata(null, HandleTreeNodeCollectionChanged));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(NestedTreeMap),
                new PropertyMetadata(string.Empty, UpdateUI));

        public static readonly DependencyProperty TitleBackGroundKeyProperty =
            DependencyProperty.Register(nameof(TitleBackGroundKey), typeof(string), typeof(NestedTreeMap),
                new PropertyMetadata(string.Empty, UpdateUI));

        public static readonly DependencyProperty IsShowIconProperty =
            DependencyProperty.Register(nameof(IsShowIcon), typeof(bool), typeof(NestedTreeMap),
                new PropertyMetadata(true, UpdateUI));

        /// <summary>
        /// Margin passed to CalcTreeMapLayout for the top level when its first child has children;
        /// RootNodePadding, SubNodePadding and ChildNodePadding are read only during layout, not
        /// during render.
        /// </summary>
        public static readonly DependencyProperty RootNodePaddingProperty =
            DependencyProperty.Register(nameof(RootNodePadding), typeof(double), typeof(NestedTreeMap),
                new PropertyMetadata(8d, UpdateUI));

        public static readonly DependencyProperty SubNodePaddingProperty =
            DependencyProperty.Register(nameof(SubNodePadding), typeof(double), typeof(NestedTreeMap),
                new PropertyMetadata(4d, UpdateUI));

        public static readonly DependencyProperty ChildNodePaddingProperty =
            DependencyProperty.Register(nameof(ChildNodePadding), typeof(double), typeof(NestedTreeMap),
                new PropertyMetadata(1d, UpdateUI));

        public static readonly DependencyProperty TitleContentPaddingProperty =
            DependencyProperty.Register(nameof(TitleContentPadding), typeof(double), typeof(NestedTreeMap),
                new PropertyMetadata(0d, UpdateUI));

        /// <summary>
        /// Reset to false in HandleThemeColorChanged; any change here only forces a redraw.
        /// </summary>
        public static readonly DependencyProperty IsInitProperty =
            DependencyProperty.Register(nameof(IsInit), typeof(bool), typeof(NestedTreeMap),
                new PropertyMetadata(false, UpdateUI));

        private static void HandleTreeNodeCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Null data or a childless root is ignored, so the previous layout in _outputItems
            // stays on screen.
            if (d is NestedTreeMap nestedTreeMap && e.NewValue is TreeNode<IconNodeViewModel> treeNodeData &&
                treeNodeData.Children.Count > 0)
            {
                nestedTreeMap.HandleCalcLayout(treeNodeData);
            }
        }

        public TreeNode<IconNodeViewModel> TreeMapNodeData
        {
            get => (TreeNode<IconNodeViewModel>)GetValue(TreeMapNodeDataProperty);
            set => SetValue(TreeMapNodeDataProperty, value);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string TitleBackGroundKey
        {
            get => (string)GetValue(TitleBackGroundKeyProperty);
            set => SetValue(TitleBackGroundKeyProperty, value);
        }

        public bool IsShowIcon
        {
            get => (bool)GetValue(IsShowIconProperty);
            set => SetValue(IsShowIconProperty, value);
        }

        public double RootNodePadding
        {
            get => (double)GetValue(RootNodePaddingProperty);
            set => SetValue(RootNodePaddingProperty, value);
        }

        public double SubNodePadding
        {
            get => (double)GetValue(SubNodePaddingProperty);
            set => SetValue(SubNodePaddingProperty, value);
        }

        public double ChildNodePadding
        {
            get => (double)GetValue(ChildNodePaddingProperty);
            set => SetValue(ChildNodePaddingProperty, value);
        }

        public double TitleContentPadding
        {
            get => (double)GetValue(TitleContentPaddingProperty);
            set => SetValue(TitleContentPaddingProperty, value);
        }

        public bool IsInit
        {
            get => (bool)GetValue(IsInitProperty);
            set => SetValue(IsInitProperty, value);
        }

        #endregion

        #region 构造函数

        /// <summary>
        /// Wires the three timers and the mouse and size handlers; nothing is laid out until data
        /// arrives or the size changes.
        /// </summary>
        public NestedTreeMap()
        {
            this.SnapsToDevicePixels = true;
            _resizeTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(100)
            };
            _resizeTimer.Tick += ResizeTimer_Tick;
            _popupTimer = new DispatcherTimer();
            _popupTimer.Interval = TimeSpan.FromMilliseconds(300);
            _popupTimer.Tick += OnPopupTimerTick;

            // A one-shot redraw timer: its tick stops it before invalidating.
            _refreshTimer = new DispatcherTimer();
            _refreshTimer.Interval = TimeSpan.FromSeconds(1);
            _refreshTimer.Tick += _refreshTimer_Tick;

            _taskQueue = new TaskQueue();
            MouseMove += OnMouseMove;
            MouseLeave += OnMouseLeave;
            MouseLeftButtonDown += OnMouseLeftButtonDown;
            MouseDoubleClick += OnMouseDoubleClick;
            SizeChanged += OnSizeChanged;
        }
        #endregion

        #region 依赖属性定义

        /// <summary>
        /// Swaps the event subscription to the new view model's aggregator and rebinds the tree
        /// data to the new DataContext.
        /// </summary>
        protected override void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is NestedTreeMapViewModel viewModel)
            {
                // Unsubscribe runs while EventAggregator still points at the old aggregator;
                // reversing these two lines would leave the handler registered on the old one.
                UnSubscribeEvent();
                EventAggregator = viewModel.EventAggregator;
                SubscribeEvent();
            }

            // Runs for every DataContext value, not only the view model type, so the binding
            // source always follows DataContext.
            SetBinding(TreeMapNodeDataProperty, "DataModel.TreeData", e.NewValue, BindingMode.OneWay);
        }

        #endregion

        #region 事件订阅

        private void SubscribeEvent()
        {
            var eventAggregator = EventAggregator;
            if (eventAggregator == null) return;
            // A RefreshDataEvent only repaints with the current rectangles; it does not relayout.
            eventAggregator.Subscribe<RefreshDataEvent>(HandlerRefreshDataEvent);
        }

        public void UnSubscribeEvent()
        {
            var eventAggregator = EventAggregator;
            if (eventAggregator == null) return;
            eventAggregator.Unsubscribe<RefreshDataEvent>(HandlerRefreshDataEvent);
        }

        private void HandlerRefreshDataEvent(RefreshDataEvent argEvent)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// Entry point for layout from data changes, resizes and theme changes. It needs a non-zero
        /// pixel-aligned size, so a control that has not been measured yet does no layout.
        /// </summary>
        public void HandleCalcLayout(TreeNode<IconNodeViewModel> treeNodeData)
        {
            if (_isCalculatingLayout)
            {
                return;
            }

            _isCalculatingLayout = true;
            try
            {
                if (treeNodeData != null && treeNodeData.Children.Count > 0)
                {
                    if (PixelAlignSize.Width > 0
                        && PixelAlignSize.Height > 0)
                    {
                        // Layout rectangle starts 2 px in. Example: a 400×300 control gives
                        // Rect(2, 2, 398, 298), whose right and bottom edges are 400 and 300.
                        CalcLayout(new Rect(2, 2, PixelAlignSize.Width - 2, PixelAlignSize.Height - 2),
                            treeNodeData);
                    }
                }
            }
            finally
            {
                // The finally block resets the guard, so an exception in CalcLayout cannot block
                // every later layout.
                _isCalculatingLayout = false;
            }
        }

        /// <summary>
        /// 设置节点的尺寸信息。
        /// </summary>
        /// <param name="model"></param>
        /// <param name="rect"></param>
        /// <param name="padding"></param>
        private void SetNodeRects(IconNodeModel model, Rect rect, double padding, bool isRoot)
        {
            // Splits a node's rectangle into a title strip and a content area below it. Example:
            // rect height 100, TitleHeight 15, padding 1. Since 100 > 16, the title is 15 high and
            // cy = 85. If RrawRect's bottom differs from rect's bottom by more than 1, cy becomes
            // 84. Content starts one pixel under the title and is cy - 1 high.
            model.ItemRect = rect;
            var rrawRect = model.RrawRect;
            double formattedTitleTextWidth = 0;
            double formattedTitleTextHeight = 0;
            if (model.FormattedTitleText != null)
            {
                formattedTitleTextWidth = model.FormattedTitleText.GetFormattedText()?.Width ?? 0d;
                formattedTitleTextHeight = model.FormattedTitleText.GetFormattedText()?.Height ?? 0d;
            }

            if (rect.Height > TitleHeight + padding)
            {
                // A root title is only as wide as its text, so hit tests on a root title cover
                // just the text area; other titles span the full node width.
                model.TitleRect = new Rect(rect.X, rect.Y, isRoot ? formattedTitleTextWidth : rect.Width,
                    TitleHeight);
                double cy = rect.Bottom - model.TitleRect.Bottom;
                if (Math.Abs(rrawRect.Bottom - rect.Bottom) > padding)
                {
                    cy -= padding;
                }

                model.ContentRect = new Rect(rect.X, model.TitleRect.Bottom + 1, rect.Width, cy - 1);
            }
            else
            {
                // A node too short for a title strip plus padding gets a title no taller than its
                // text and a zero-size content area, so ProcessChildNode then has no room to lay
                // out its children.
                model.TitleRect = new Rect(rect.X, rect.Y, isRoot ? formattedTitleTextWidth : rect.Width,
                    Math.Min(rect.Height, formattedTitleTextHeight));
                model.ContentRect = new Rect(rect.X, model.TitleRect.Bottom + 1, 0, 0);
            }
        }

        /// <summary>
        /// 计算新矩形的位置和大小，确保它位于父矩形中。
        /// </summary>
        /// <param name="itemRect"></param>
        /// <param name="parentRect"></param>
        private Rect CalculatePositionAndSize(Rect itemRect, Rect parentRect)
        {
            // 调整 X 坐标和宽度，以确保新矩形位于父矩形中
            if (itemRect.Right > parentRect.Right)
            {
                // Clips only the right and bottom edges; the left and top are kept. Example: X 90,
                // width 20, parent Right 100 gives width 10. A node that starts past the parent's
                // edge gets width 0 and is later hidden.
                itemRect.Width = Math.Max(0, parentRect.Right - itemRect.Left);
            }

            // 调整 Y 坐标和高度，以确保新矩形位于父矩形中
            if (itemRect.Bottom > parentRect.Bottom)
            {
                itemRect.Height = Math.Max(0, parentRect.Bottom - itemRect.Top);
            }

            return itemRect;
        }

        /// <summary>
        /// 创建空心矩形和绘制相关的几何对象
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="formattedTextHeight"></param>
        /// <param name="minSize"></param>
        /// <param name="cornerRadius"></param>
        private (Rect outerRect, Rect innerRect, Size cornerRadius) CreateRects(Rect rect, double formattedTextHeight,
            double minSize = 1, double cornerRadius = 3)
        {
            // Builds the frame around a parent node. The outer rectangle reaches 2 px past both
            // sides and 2 px below. The inner rectangle starts below the title. Example: rect
            // (10,10,100,80) with title 15 gives outer (8,10,104,82) and inner (10,25,100,65).
            double padding = 2;

            var outerWidth = Math.Max(rect.Width + (padding * 2), minSize);
            var outerHeight = Math.Max(rect.Height + padding, minSize);
            var innerWidth = Math.Max(rect.Width, minSize);
            var innerHeight = Math.Max(rect.Height - formattedTextHeight, minSize);

            var outerRect = new Rect(rect.X - padding, rect.Y, outerWidth, outerHeight);
            var innerRect = new Rect(rect.X, rect.Y + formattedTextHeight, innerWidth, innerHeight);
            var cornerRadiusSize = new Size(cornerRadius, cornerRadius);

            return (outerRect, innerRect, cornerRadiusSize);
        }

        /// <summary>
        /// Icon zip lives at "&lt;app base&gt;\res\cache\IconCache".
        /// </summary>
        private static string CacheDirectory => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "res\\cache");

        private void CalcLayout(Rect rect, TreeNode<IconNodeViewModel> models)
        {
            // Margin is chosen from the first child only: if it has children the whole top level
            // uses RootNodePadding, otherwise ChildNodePadding.
            double nodeMargin = models.Children.Count > 0 && models.Children.First().Children.Count > 0
                ? RootNodePadding
                : ChildNodePadding;
            CalcTreeMapLayout calcTreeMapLayout = new CalcTreeMapLayout()
            {
                NodeMargin = nodeMargin
            };
            // Cleared first so that the icon load below covers only leaves from this pass.
            _requestIconList.Clear();
            // ProcessNode then reads each returned node's ItemRect and clips it to rect.
            _outputItems = calcTreeMapLayout.CalcLayout(rect, models.Children);
            foreach (var item in _outputItems)
            {
                // Top-level nodes with children are treated as roots (larger title,
                // _titleTextBrush); top-level leaves are treated the same as nested leaves.
                ProcessNode(item, item.Children.Count > 0, rect);
            }

            //统一读取zip中的图标信息到节点的icon信息里
            string zipPath = Path.Combine(CacheDirectory, "IconCache");
            // Icons are read synchronously on the UI thread after every node has been processed,
            // so each leaf is listed at most once before the zip opens.
            ReadPngAsImageSourceFromZip(zipPath, _requestIconList);

            InvalidateVisual();
        }

        /// <summary>
        /// Lays out one node and, through ProcessChildNode, its whole subtree. It fills the
        /// rectangles and formatted texts that the draw and hit-test methods read later.
        /// </summary>
        private void ProcessNode(TreeNode<IconNodeViewModel> node, bool isRootNode, Rect parentRect)
        {
            var iconModel = node.Value.NodeModel;
            var itemRect = CalculatePositionAndSize(iconModel.ItemRect, parentRect);
            var width = itemRect.Width;
            var height = itemRect.Height;
            // A node clipped to zero width or height is hidden and its subtree is skipped, so the
            // children keep their rectangles from an earlier layout.
            if (width == 0 || height == 0)
            {
                iconModel.IsShowNode = false;
                return;
            }

            // TitleHeight must be set before SetNodeRects and CreateRects below, since both read
            // it for this node.
            TitleHeight = isRootNode ? 17 : 15;
            iconModel.FormattedTitleText.FontSize = isRootNode ? 12 : 11;
            iconModel.FormattedTitleText.Foreground = isRootNode
                ? _titleTextBrush
                : Theme.Brushes[BrushKeys.Gray9];
            if (node.Children.Count > 0)
            {
                // Formats the title within the node width and TitleHeight, so its measured width
                // feeds SetNodeRects for root titles and FixTitlePost later.
                iconModel.FormattedTitleText.GetFormattedText(iconModel.NodeName, Math.Max(width - 4, width),
                    TitleHeight, false);
                SetNodeRects(iconModel, itemRect, 1, isRootNode);
                // Passes ItemRect after SetNodeRects has stored the clipped rectangle, so the
                // border follows the clipped size.
                var rects = CreateRects(iconModel.ItemRect, TitleHeight);
                var outerRect = rects.outerRect;
                var innerRect = rects.innerRect;
                var cornerRadiusSize = rects.cornerRadius;
                iconModel.BorderRect = CreateHollowRectangle(outerRect, innerRect, cornerRadiusSize);
                // 处理子节点
                ProcessChildNode(node, iconModel.ContentRect);
            }
            else
            {
                SetNodeRects(iconModel, itemRect, 1, isRootNode);
                // On this leaf path isRootNode is always false, so IsShowIcon alone chooses
                // between the icon layout and the text-only layout.
                if (IsShowIcon && !isRootNode)
                {
                    CalcNodeRect(node);
                }
                else
                {
                    CalcNodeTextRect(node);
                }

                // Leaf texts are reset to Gray9 on each layout, so a theme change needs a relayout
                // to recolour them.
                var newForeground = Theme.Brushes[BrushKeys.Gray9];
                iconModel.IconNodeInfo.FormattedNameText.GetFormattedText()?.SetForegroundBrush(newForeground);
                iconModel.IconNodeInfo.FormattedValueText.GetFormattedText()?.SetForegroundBrush(newForeground);
                iconModel.IconNodeInfo.FormattedIconText.GetFormattedText()?.SetForegroundBrush(newForeground);
            }
        }

        /// <summary>
        /// Text-only leaf layout inside a box inset 10% on each side (80% of the node). If either
        /// side is 20–40 px, it shows just the name. Otherwise, if both sides are at least 40, it
        /// shows the name and the value. Anything else shows nothing, because Empty clears earlier
        /// content. Example: 100×15 matches neither case and stays blank.
        /// </summary>
        private void CalcNodeTextRect(TreeNode<IconNodeViewModel> node)
        {
            var iconModel = node.Value.NodeModel;
            var nodeInfo = iconModel.IconNodeInfo;
            var nodeRect = iconModel.ItemRect;
            var nodeWidth = nodeRect.Width;
            var nodeHeight = nodeRect.Height;
            var width = nodeWidth * 0.8;
            var height = nodeHeight * 0.8;
            var x = nodeRect.X + nodeRect.Width * 0.1;
            var y = nodeRect.Y + nodeRect.Height * 0.1;
            nodeInfo.Empty();
            if ((nodeWidth <= 40 && nodeWidth >= 20) ||
                (nodeHeight <= 40 && nodeHeight >= 20)) // node大小位于mini模式下只展示一行数据，节点名称
            {
                nodeInfo.FormattedNameText.GetFormattedText(iconModel.NodeName, width, height, true);
                nodeInfo.NameRect = new Rect(x, y, width, height);
            }
            else if (nodeWidth >= 40 && nodeHeight >= 40)
            {
                // Caps the text block at 150 px; the name gets at most half of it and the value
                // gets the rest.
                height = height > 150 ? 150 : height;
                var h = height / 2;
                nodeInfo.FormattedNameText.GetFormattedText(iconModel.NodeName, width, h, true);
                var tmpHeight = nodeInfo.FormattedNameText.GetFormattedText().Height;
                var actualHeight = tmpHeight > h ? h : tmpHeight;
                nodeInfo.NameRect = new Rect(x, y, width, actualHeight);

                nodeInfo.FormattedValueText.GetFormattedText(iconModel.DisplayValue, width, height - actualHeight, true);
                tmpHeight = nodeInfo.FormattedValueText.GetFormattedText().Height;
                var v = tmpHeight > height - actualHeight ? height - actualHeight : tmpHeight;
                nodeInfo.ValueRect = new Rect(x, nodeInfo.NameRect.Bottom + 5, width, v);

                //中心对齐
                h = nodeInfo.NameRect.Height + nodeInfo.ValueRect.Height;
                // Re-centres name and value vertically. Example: node Y 0, height 200, name 20
                // high and value 20 high: h = 40 and y = 80.
                y = nodeRect.Y + (nodeHeight - h) / 2;
                nodeInfo.NameRect = new Rect(x, y, width, actualHeight);
                nodeInfo.ValueRect = new Rect(x, nodeInfo.NameRect.Bottom + 5, width, v);
            }
        }

        /// <summary>
        /// Leaf layout with an icon, chosen by the 90% inner size. If either side is 20 or less:
        /// nothing. If 60 or less: name only. If 100 or less: name over value. Otherwise: icon
        /// letter, name and value. Example: a 120×80 node gives 108×72, so the name-over-value
        /// branch is used.
        /// </summary>
        private void CalcNodeRect(TreeNode<IconNodeViewModel> node)
        {
            var iconModel = node.Value.NodeModel;
            var nodeRect = iconModel.ItemRect;
            var nodeInfo = iconModel.IconNodeInfo;
            var nodeWidth = nodeRect.Width;
            var nodeHeight = nodeRect.Height;
            var width = nodeWidth * 0.9;
            var height = nodeHeight * 0.9;
            nodeInfo.Empty();
            if (width <= 20 || height <= 20) return; //节点上，若分配的空间太小，则无内容展示
            // Requests an icon only if the leaf has none yet, has a security and a non-NaN weight.
            // This runs before the 60 px check, so leaves showing only the name still get icons
            // queued.
            if (nodeInfo.NodeIcon == null && iconModel.NodeSecurity != null && !double.IsNaN(iconModel.NodeWeight))
            {
                var code = iconModel.NodeSecurity;
                var fileName = $"{code.Code}.png";
                if (!_requestIconList.ContainsKey(fileName))
                {
                    _requestIconList.Add(fileName, node);
                }
            }

            // 当所有节点相中心对齐
            var x = nodeRect.X + nodeRect.Width * 0.05;
            var y = nodeRect.Y + nodeRect.Height * 0.05;
            nodeInfo.ContentRect = new Rect(x, y, width, height);

            if (width <= 60 || height <= 60) //节点上，若分配的空间太小，则只展示名称
            {
                nodeInfo.NameRect = new Rect(x, y, width, height);
                nodeInfo.FormattedNameText.GetFormattedText(iconModel.NodeName, width, height, true);
                return;
            }

            // Sent for each leaf above 60 px on every layout pass, including resize and theme
            // relayouts, not only when the data changes.
            EventAggregator?.Publisher(new RequestRealDataEvent()
            {
                NodeData = node
            });

            if (width <= 100 || height <= 100) //节点上，若分配的空间可以展示节点名称跟节点值，且占比高些
            {
                nodeInfo.NameRect = new Rect(x, y, width, height / 2);
                nodeInfo.FormattedNameText.GetFormattedText(iconModel.NodeName, width, height / 2, true);
                var h = height / 2;

                // The value row is narrower (80%, offset 10%) than the name row, which keeps the
                // 90% box.
                width = nodeWidth * 0.8;
                x = nodeRect.X + nodeRect.Width * 0.1;
                nodeInfo.ValueRect = new Rect(x, nodeInfo.NameRect.Bottom, width, h);
                nodeInfo.FormattedValueText.GetFormattedText(iconModel.DisplayValue, nodeInfo.ValueRect.Width,
                    nodeInfo.ValueRect.Height, true);
                return;
            }

            width = nodeWidth * 0.8;
            // In this branch height is always over 100 and at most 150 after the cap, so the icon
            // height computed next is always 40.
            height = height > 150 ? 150 : height;
            x = nodeRect.X + nodeRect.Width * 0.1;
            y = nodeRect.Y + (nodeRect.Height - height) / 2; //实现当前位置相对父容器中心对齐
            var iconHeight = height * 2 / 3 > 40 ? 40 : height * 2 / 3;

            // The icon text is the first character of the name; an empty name gives an empty icon
            // text, not an exception.
            string icon = iconModel.NodeName.Length > 0 ? iconModel.NodeName.Substring(0, 1) : string.Empty;
            nodeInfo.IconRect = new Rect(x, y, width, iconHeight);
            nodeInfo.FormattedIconText.GetFormattedText(icon, width, iconHeight, true);

            // 名称与涨跌与图标4:3:3
            var realHeight = height - iconHeight;
            nodeInfo.NameRect = new Rect(x, nodeInfo.IconRect.Bottom + 5, width, realHeight / 2);
            nodeInfo.ValueRect = new Rect(x, nodeInfo.NameRect.Bottom + 2, width, realHeight / 2);
            nodeInfo.FormattedNameText.GetFormattedText(iconModel.NodeName, nodeInfo.NameRect.Width,
                nodeInfo.NameRect.Height, true);
            nodeInfo.FormattedValueText.GetFormattedText(iconModel.DisplayValue, nodeInfo.ValueRect.Width,
                nodeInfo.ValueRect.Height, true);
        }

        /// <summary>
        /// Lays out a parent's children inside its ContentRect. SubNodePadding is used when the
        /// first child has children of its own, otherwise ChildNodePadding. Every child is
        /// processed as a non-root and clipped to that content area.
        /// </summary>
        private void ProcessChildNode(TreeNode<IconNodeViewModel> parent, Rect childRect)
        {
            bool hasChildOfChildren = parent.Children.Count > 0 && parent.Children.First().Children.Count > 0;
            CalcTreeMapLayout calcTreeMapLayout = new CalcTreeMapLayout();
            calcTreeMapLayout.NodeMargin = hasChildOfChildren ? SubNodePadding : ChildNodePadding;
            var childrenItems = calcTreeMapLayout.CalcLayout(childRect, parent.Children);
            foreach (var node in childrenItems)
            {
                ProcessNode(node, false, childRect);
            }
        }

        /// <summary>
        /// 绘制节点区域
        /// </summary>
        /// <param name="outerRect"></param>
        /// <param name="innerRect"></param>
        /// <param name="cornerRadius"></param>
        public static Geometry CreateHollowRectangle(Rect outerRect, Rect innerRect, Size cornerRadius)
        {
            // 创建外部矩形几何对象
            var outerGeometry = new RectangleGeometry(outerRect, cornerRadius.Width, cornerRadius.Height);

            // 创建内部矩形几何对象
            var innerGeometry = new RectangleGeometry(innerRect);

            // 创建组合几何对象，使用 Exclude 模式创建空心矩形
            return new CombinedGeometry(GeometryCombineMode.Exclude, outerGeometry, innerGeometry);
        }

        /// <summary>
        /// Paints from the stored layout only; nothing is measured here. It does nothing before the
        /// first layout.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Render options are set on the control itself during each render.
            ConfigureRenderOptions(drawingContext);

            // 绘制节点
            if (_outputItems == null) return;
            // 创建 GuidelineSet 对象
            var guidelines = new GuidelineSet();
            // 设置横向和竖向的网格线
            guidelines.GuidelinesX.Add(0.5); // 使线条对齐到半个像素
            // A 0.5 guideline on both axes snaps lines to half pixels, so 1 px strokes stay sharp.
            guidelines.GuidelinesY.Add(0.5);
            drawingContext.PushGuidelineSet(guidelines);
            // 绘制背景
            drawingContext.DrawRectangle(Brushes.Transparent, null,
                new Rect(0d, 0d, PixelAlignSize.Width, PixelAlignSize.Height));
            // Only top-level nodes are iterated; DrawNode recurses into children.
            foreach (var item in _outputItems)
            {
                // Hidden nodes are the ones ProcessNode clipped to zero size.
                if (!item.Value.NodeModel.IsShowNode) continue;
                DrawNode(drawingContext, item);
            }

            // 移除 GuidelineSet
            drawingContext.Pop();
        }

        private void ConfigureRenderOptions(DrawingContext drawingContext)
        {
            RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
            RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.HighQuality);
            TextOptions.SetTextFormattingMode(this, TextFormattingMode.Display);
            drawingContext.PushGuidelineSet(new GuidelineSet());
        }

#pragma warning disable CA1822

        /// <summary>
        /// Parents draw their title, then their subtree; leaves draw their content and border.
        /// </summary>
        private void DrawNode(DrawingContext drawingContext, TreeNode<IconNodeViewModel> item)
        {
            if (item.Children.Count > 0)
            {
                DrawParentNode(drawingContext, item);
                DrawChildNodesRecursive(drawingContext, item);
            }
            else
            {
                DrawChildNode(drawingContext, item);
            }
        }

        /// <summary>
        /// Chooses where a title's text starts. If the title is at least text width + 4 wide, the
        /// text is indented by 4; otherwise, or when no formatted text exists, it sits at the left
        /// edge. Example: title 100, text 60 gives 64 ≤ 100, so left + 4. Both values are pixel
        /// aligned.
        /// </summary>
        private (double x, double y) FixTitlePost(IconNodeModel model)
        {
            double x = model.TitleRect.Width;
            double left = model.TitleRect.X;
            double top = model.TitleRect.Y;
            double? neededWidth = (model.FormattedTitleText.GetFormattedText()?.Width + TitlePadding);
            x = (x >= neededWidth.GetValueOrDefault()) & neededWidth.HasValue ? left + TitlePadding : left;

            return (MathHelper.PixelAlign(x), MathHelper.PixelAlign(top));
        }

        /// <summary>
        /// A top-level parent draws only its title, with no background or border. The hovered one
        /// uses the L3 brush instead of Gray9.
        /// </summary>
        private void DrawParentNode(DrawingContext drawingContext, TreeNode<IconNodeViewModel> item)
        {
            var currentItem = item.Value.NodeModel;
            var isSelect = item == _selectNode0;
            // The brush is also kept in _titleTextBrush, which ProcessNode applies to root titles
            // on the next layout.
            _titleTextBrush = isSelect ? Theme.Brushes[BrushKeys.L3] : Theme.Brushes[BrushKeys.Gray9];
            var valueBrush = GetValueBrush(item.Value.NodeModel.NodeValue);
            currentItem.FormattedTitleText.GetFormattedText()?.SetForegroundBrush(_titleTextBrush);
            (double titleX, double titleY) = FixTitlePost(currentItem);
            var enabled = IsInit;
            DrawTitle(drawingContext, currentItem.FormattedTitleText.GetFormattedText(), titleX, titleY, currentItem,
                isSelect, valueBrush);
        }

        /// <summary>
        /// 根据值获取渐变颜色画刷。
        /// </summary>
        /// <param name="value">值。</param>
        /// <returns>颜色画刷。</returns>
        private Brush GetValueBrush(double value)
        {
            // Without the expected view model, values map to a transparent brush; otherwise the
            // palette turns the value into a theme brush key.
            if (DataContext is not NestedTreeMapViewModel viewModel)
                return Brushes.Transparent;
            var key = viewModel.ColorPaletteViewModel.GetBrushKey(value);
            return Theme.Brushes[key];
        }

        /// <summary>
        /// 绘制边框。
        /// </summary>
        /// <param name="drawingContext">绘图上下文。</param>
        /// <param name="rect">矩阵。</param>
        /// <param name="isSelected">是否为选中状态</param>
        private void DrawBorder(DrawingContext drawingContext, Rect rect, bool isSelected)
        {
            // Only selected nodes get a border; growing the rectangle by half a pixel on each side
            // centres the 1 px pen on the node edge.
            if (isSelected)
            {
                Rect borderRect = new Rect(rect.X - 0.5, rect.Y - 0.5, rect.Width + 1, rect.Height + 1);
                Pen borderPen = new Pen(Theme.Brushes[BrushKeys.Blue5], 1);
                drawingContext.DrawRectangle(null, borderPen, borderRect);
            }
        }

        /// <summary>
        /// Draws nested nodes. Nested parents get a value-coloured title strip when not selected;
        /// when selected they get a clear strip and a blue frame, from the BorderRect built in
        /// ProcessNode.
        /// </summary>
        private void DrawChildNodesRecursive(DrawingContext drawingContext, TreeNode<IconNodeViewModel> parentItem)
        {
            // 绘制子区域和说明
            foreach (var item in parentItem.Children)
            {
                var model = item.Value.NodeModel;
                var valueBrush = GetValueBrush(model.NodeValue);
                // Only the two inner selection levels count here; the top level is handled in
                // DrawParentNode.
                var isSelected = item == _selectNode1 || item == _selectNode2;
                // 由因为防止出现1px的空节点
                if (model.ItemRect.Width == 0) continue;
                // Zero-size nodes are skipped before the IsShowNode check, covering nodes never
                // reached by the current layout.
                if (model.ItemRect.Height == 0) continue;
                if (!model.IsShowNode) continue;

                if (item.Children.Count > 0)
                {
                    var borderBrush = isSelected ? Theme.Brushes[BrushKeys.Blue5] : Brushes.Transparent;
                    var titleBrush = isSelected ? Brushes.Transparent : valueBrush;
                    drawingContext.DrawRectangle(titleBrush, null, item.Value.NodeModel.TitleRect);
                    drawingContext.DrawGeometry(borderBrush, null, item.Value.NodeModel.BorderRect);
                    (double titleX, double titleY) = FixTitlePost(model);
                    DrawTitle(drawingContext, model.FormattedTitleText.GetFormattedText(), titleX, titleY, model,
                        isSelected, valueBrush);
                    DrawChildNodesRecursive(drawingContext, item);
                }
                else
                {
                    DrawChildNode(drawingContext, item);
                }
            }
        }

        /// <summary>
        /// A leaf counts as selected at any of the three levels, so a top-level leaf can be
        /// selected too. The border is drawn after the content so it stays on top.
        /// </summary>
        private void DrawChildNode(DrawingContext drawingContext, TreeNode<IconNodeViewModel> item)
        {
            var currentItem = item.Value.NodeModel;
            var isSelected = item == _selectNode1 || item == _selectNode2 || item == _selectNode0;
            var valueBrush = GetValueBrush(currentItem.NodeValue);
            _iconNodeRenderer.IconNodeInfo = currentItem.IconNodeInfo;
            _iconNodeRenderer.IsShowIcon = IsShowIcon;
            // 绘制叶子节点内部文本，利用垂直 stackpanel 面板
            _iconNodeRenderer.Render(drawingContext, currentItem.ItemRect, item, valueBrush);
            DrawBorder(drawingContext, currentItem.ItemRect, isSelected);
        }

        private void DrawTitle(DrawingContext drawingContext, FormattedText formattedText, double x, double y,
            IconNodeModel item, bool isSelect, Brush backgroundBrush)
        {
            // Text is drawn only if it fits the title's height. Otherwise, or when there is no
            // text, the title strip is filled: blue when selected, else the value brush.
            if (formattedText != null && formattedText.Height <= item.TitleRect.Height)
            {
                drawingContext.DrawText(formattedText, new Point(x, y));
            }
            else
            {
                var titleBrush = isSelect ? Theme.Brushes[BrushKeys.Blue5] : backgroundBrush;
                drawingContext.DrawRectangle(titleBrush, null, item.TitleRect);
            }
        }

        /// <summary>
        /// 不要使用redraw强制重绘，建议使用InvalidateVisual
        /// treeMap不要添加视觉树
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void UpdateUI(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only repaints; layout-affecting properties such as the paddings need a later
            // relayout to take effect.
            if (d is NestedTreeMap nestedTreeMap)
            {
                nestedTreeMap.InvalidateVisual();
            }
        }

        /// <summary>
        /// 从压缩包中读取图标图片源
        /// </summary>
        /// <param name="zipPath"></param>
        /// <param name="iconNodes"></param>
        public static void ReadPngAsImageSourceFromZip(string zipPath,
            Dictionary<string, TreeNode<IconNodeViewModel>> iconNodes)
        {
            // Loads a PNG for each queued leaf from the zip. A missing zip leaves all icons
            // unchanged, while a missing or unreadable entry sets that leaf's icon to null.
            try
            {
                if (!File.Exists(zipPath))
                {
                    return;
                }

                using (ZipArchive archive = ZipFile.OpenRead(zipPath))
                {
                    foreach (var node in iconNodes)
                    {
                        var nodeModel = node.Value.Value.NodeModel;
                        // Entry lookup uses the exact queued name, "<code>.png", at the archive
                        // root.
                        ZipArchiveEntry entry = archive.GetEntry(node.Key);
                        if (entry != null)
                        {
                            try
                            {
                                using (Stream stream = entry.Open())
                                {
                                    BitmapImage image = new BitmapImage();
                                    image.BeginInit();
                                    // The bytes are copied into memory and decoded with OnLoad, so
                                    // the image does not depend on the entry stream or the archive
                                    // after they are disposed.
                                    image.StreamSource = new MemoryStream();
                                    stream.CopyTo(image.StreamSource);
                                    image.StreamSource.Position = 0;
                                    image.CacheOption = BitmapCacheOption.OnLoad;
                                    image.EndInit();
                                    // Freezing makes the bitmap read-only, so it can be shared
                                    // without further change notifications.
                                    image.Freeze();
                                    nodeModel.IconNodeInfo.NodeIcon = image;
                                }

                                continue;
                            }
                            catch (Exception)
                            {
                                nodeModel.IconNodeInfo.NodeIcon = null;
                                continue;
                            }
                        }

                        // Reached only when the entry is missing; both other paths continue before
                        // this line.
                        nodeModel.IconNodeInfo.NodeIcon = null;
                    }
                }
            }
            catch (Exception e)
            {
                // Errors opening the archive are logged and swallowed; icons already assigned in
                // this call stay set.
                PrefabTools.PrefabLogger?.Error($"发生错误: {e.Message}");
            }
        }

        #endregion

        #region 属性

        /// <summary>
        ///     获取页面的 Size 并重新排列它的上下左右边缘，使其与最近的整个像素值保持一致。
        /// </summary>
        private Size PixelAlignSize =>
            new(MathHelper.PixelAlign(ActualWidth), MathHelper.PixelAlign(ActualHeight));

        #endregion

        #region 框选操作

        /// <summary>
        /// One-shot: stopping first means each Start yields a single redraw.
        /// </summary>
        private void _refreshTimer_Tick(object sender, EventArgs e)
        {
            _refreshTimer.Stop();
            InvalidateVisual();
        }

        #endregion

        #region 事件

        /// <summary>
        /// Publishes only when the pointer is over a leaf; hitTestNode descends through parents and
        /// returns the deepest leaf.
        /// </summary>
        private void OnMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var mousePosition = e.GetPosition(this);
            var nestedTreeNode =
                hitTestNode(mousePosition, _outputItems);
            if (nestedTreeNode != null)
            {
                EventAggregator?.Publisher(new DoubleClickEvent
                {
                    NodeData = nestedTreeNode
                });
            }
        }

        /// <summary>
        /// Fires 300 ms after the hovered target changes and sends the target and pointer position
        /// saved by HitTestNodes.
        /// </summary>
        private void OnPopupTimerTick(object sender, EventArgs e)
        {
            _popupTimer.Stop();
            EventAggregator?.Publisher(new ShowTipsDataEvent()
            {
                NodeData = _lastSelectNode,
                MousePosition = _lastMousePosition
            });
        }

        /// <summary>
        /// Title and node checks run independently, so one click can publish both a BasicEvent for
        /// a parent title and a ClickEvent for a leaf.
        /// </summary>
        private void OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Point mousePosition = e.GetPosition(this);

            // 先判断是否点击标题
            var nestedTreeNode = HitTestTitle(mousePosition);
            // Only parent titles count; HitTestTitle can also return leaves through a top-level
            // title.
            if (nestedTreeNode != null && nestedTreeNode.Children.Count > 0)
            {
                EventAggregator?.Publisher(new BasicEvent()
                {
                    ViewModel = DataContext,
                    SelectNodeData = nestedTreeNode
                });
            }

            // 再判断是否点击节点
            nestedTreeNode = hitTestNode(mousePosition, _outputItems);
            if (nestedTreeNode != null)
            {
                EventAggregator?.Publisher(new ClickEvent()
                {
                    NodeData = nestedTreeNode
                });
            }
        }

        /// <summary>
        /// Clears the hover path, hides the tooltip and repaints, but only if something was
        /// hovered.
        /// </summary>
        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            e.Handled = true;
            if (_lastSelectNode != null)
            {
                // 检查鼠标是否真的离开了控件
                if(e.LeftButton== System.Windows.Input.MouseButtonState.Pressed)
                {
                    Point mousePosition = e.GetPosition(this);
                    Rect bounds = new Rect(new Point(0, 0), new Point(this.ActualWidth, this.ActualHeight));

                    if (bounds.Contains(mousePosition))
                    {
                        return; // 鼠标仍然在控件内部,不执行任何操作
                    }
                }
                _lastSelectNode = null;
                _lastMousePosition = new Point();
                _selectNode0 = null;
                _selectNode1 = null;
                _selectNode2 = null;
                EventAggregator?.Publisher(new HideTipsEvent());
                InvalidateVisual();
            }
        }

        private void OnMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // 处理节点悬停
            Point mousePosition = e.GetPosition(this);
            // Repaints whenever the pointer is over any top-level node, since the selection path
            // may have changed.
            if (HitTestNodes(mousePosition))
            {
                InvalidateVisual();
            }
        }

        /// <summary>
        /// Each size change restarts the timer, so layout runs 100 ms after the last change in a
        /// burst.
        /// </summary>
        private void OnSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            if (_resizeTimer.IsEnabled)
                _resizeTimer.Stop();
            _resizeTimer.Start();
        }

        private void ResizeTimer_Tick(object sender, EventArgs e)
        {
            _resizeTimer.Stop();
            HandleCalcLayout(TreeMapNodeData);
        }
        #endregion

        #region 函数
        /// <summary>
        /// 处理检测命中节点区域
        /// </summary>
        /// <param name="node"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        private TreeNode<IconNodeViewModel> HitTestChildNodes(TreeNode<IconNodeViewModel> node, Point point)
        {
            // Looks one level down and returns the first child whose rectangle contains the point.
            // A null node gives null, so chained calls on an empty level stay null.
            if (node != null)
            {
                foreach (var child in node.Children)
                {
                    var childItemRect = child.Value.NodeModel.ItemRect;
                    if (childItemRect.Contains(point))
                    {
                        return child;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 处理检测命中标题区域
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
        private TreeNode<IconNodeViewModel> HitTestTitle(Point mousePosition)
        {
            // Returns a top-level node when its title is hit. If the point is inside a top-level
            // node but not its title, the result comes from that node's child titles, even when it
            // is null, and no later node is checked.
            if (_outputItems == null) return null;
            foreach (var item in _outputItems)
            {
                var titleRect = item.Value.NodeModel.TitleRect;
                var nodeRect = item.Value.NodeModel.ItemRect;
                if (!IsZeroRect(titleRect) && titleRect.Contains(mousePosition))
                {
                    return item;
                }

                if (!IsZeroRect(nodeRect) && nodeRect.Contains(mousePosition))
                {
                    return HitTestChildTitle(item, mousePosition);
                }
            }

            return null;
        }

        /// <summary>
        /// Treats a zero width or height as empty; the layout uses zero-size rectangles for nodes
        /// that have no room.
        /// </summary>
        private bool IsZeroRect(Rect rect)
        {
            if (rect.Height == 0 || rect.Width == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 处理命中节点区域
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <param name="nodes"></param>
        /// <returns></returns>
        private TreeNode<IconNodeViewModel> hitTestNode(Point mousePosition, List<TreeNode<IconNodeViewModel>> nodes)
        {
            // Recurses through parents and returns the leaf under the point, or null when the
            // containing parent has no child there.
            if (nodes == null) return null;
            foreach (var item in nodes)
            {
                var itemRect = item.Value.NodeModel.ItemRect;
                if (!IsZeroRect(itemRect) && itemRect.Contains(mousePosition))
                {
                    if (item.Children.Count > 0)
                    {
                        return hitTestNode(mousePosition, item.Children);
                    }
                    else
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Checks child titles one level down; the loop stops at the first leaf child, so parent
        /// children listed after a leaf are never checked.
        /// </summary>
        private TreeNode<IconNodeViewModel> HitTestChildTitle(TreeNode<IconNodeViewModel> node, Point point)
        {
            if (node != null)
            {
                foreach (var child in node.Children)
                {
                    // 遇到叶子节点则停止遍历
                    if (child.Children.Count == 0)
                    {
                        break;
                    }

                    var titleRect = child.Value.NodeModel.TitleRect;
                    if (!IsZeroRect(titleRect) && titleRect.Contains(point))
                    {
                        return child;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Updates the three-level hover path and schedules the tooltip. If the pointer is still
        /// inside the current top-level node, only the inner levels are recomputed; if it is inside
        /// the current second-level node, only the third. Otherwise it scans the top level again.
        /// Returns true whenever the pointer is over some top-level node.
        /// </summary>
        private bool HitTestNodes(Point mousePosition)
        {
            if (_outputItems == null) return false;
            bool isHit = false;
            if (_selectNode0 != null)
            {
                if (_selectNode0.Value.NodeModel.ItemRect.Contains(mousePosition))
                {
                    var selectNode1Rect = _selectNode1 != null
                        ? _selectNode1.Value.NodeModel.ItemRect
                        : Rect.Empty;
                    // When _selectNode1 is null, Rect.Empty contains no point, so the else branch
                    // recomputes both inner levels.
                    if (!IsZeroRect(selectNode1Rect) && selectNode1Rect.Contains(mousePosition))
                    {
                        _selectNode2 = HitTestChildNodes(_selectNode1, mousePosition);
                        isHit = true;
                    }
                    else
                    {
                        _selectNode1 = HitTestChildNodes(_selectNode0, mousePosition);
                        _selectNode2 = HitTestChildNodes(_selectNode1, mousePosition);
                        isHit = true;
                    }
                }
            }

            if (!isHit)
            {
                foreach (var item in _outputItems)
                {
                    var itemRect = item.Value.NodeModel.ItemRect;
                    if (!IsZeroRect(itemRect) && itemRect.Contains(mousePosition))
                    {
                        _selectNode0 = item;
                        _selectNode1 = HitTestChildNodes(_selectNode0, mousePosition);
                        _selectNode2 = HitTestChildNodes(_selectNode1, mousePosition);
                        isHit = true;
                        break;
                    }
                }
            }

            // The tooltip targets the deepest node on the hover path.
            TreeNode<IconNodeViewModel> target;
            if (_selectNode2 != null)
            {
                target = _selectNode2;
            }
            else if (_selectNode1 != null)
            {
                target = _selectNode1;
            }
            else
            {
                target = _selectNode0;
            }

            // Acts only when the target changes, so moving within one node does not restart the
            // tooltip delay.
            if (target != null && _lastSelectNode != target)
            {
                // The visible tooltip is hidden only if the new target's name differs from the old
                // one.
                if (_lastSelectNode != null && target.Value.NodeModel.NodeName !=
                    _lastSelectNode.Value.NodeModel.NodeName)
                {
                    EventAggregator?.Publisher(new HideTipsEvent());
                }

                _lastSelectNode = target;
                _lastMousePosition = mousePosition;
                _popupTimer.Start();
            }

            return isHit;
        }
        #endregion


        #region 框选的窗口位置校正

        /// <summary>
        /// 更新组合框的位置
        /// </summary>
        /// <param name="size"></param>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        /// <param name="transformX"></param>
        /// <param name="transformY"></param>
        public void UpdateFloatingBoxPosition(Size size, double scaleX, double scaleY, double transformX,
            double transformY)
        {
        }

        #endregion

        /// <summary>
        /// 重写 HandleThemeColorChanged 方法
        /// </summary>
        public override void HandleThemeColorChanged()
        {
            // Dispatcher.Invoke runs this on the UI thread and waits for it. Relayout is needed
            // because layout assigns the theme brushes to titles and leaf texts.
            this.Dispatcher.Invoke(() =>
            {
                IsInit = false;
                HandleCalcLayout(TreeMapNodeData);
            });
        }
    }
}
