/*
 * Lays out tree-map tiles. Assigning tree-node data, resizing and becoming visible each run a
 * squarified layout on a background task, then pass the resulting rectangles to the dispatcher to
 * fill layoutGrid. The Rebuild flag on the shared TreeNodeData chooses between recreating every
 * tile and updating existing tiles in place, matched by Extension. Layout measures ActualWidth and
 * ActualHeight, so nothing is placed until the control has a nonzero size.
 */
using PrefabComponent.Base;
using PrefabComponent.Model;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace PrefabComponent.UI
{
    /// <summary>
    /// TreeMap.xaml 的交互逻辑
    /// </summary>
    public partial class TreeMap : BasePrefab
    {
        /// <summary>
        /// Registered with a change callback, so assigning new data lays the tiles out again.
        /// </summary>
        public static readonly DependencyProperty TreeMapNodeDataProperty = DependencyProperty.Register(
        "TreeMapNodeData", typeof(TreeNodeData), typeof(TreeMap),
        new PropertyMetadata(null, HandleTreeNodeCollectionChanged));

        private static void HandleTreeNodeCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is TreeMap treeMap))
            {
                return;
            }

            // A null value or an empty collection leaves the current tiles in place, because
            // nothing clears layoutGrid on this path.
            if (e.NewValue is TreeNodeData newTreeNodeData && newTreeNodeData?.TreeNodeCollection.Count > 0)
            {
                treeMap.HandleCalcLayout(newTreeNodeData.TreeNodeCollection);
            }
        }

        public TreeNodeData TreeMapNodeData
        {
            get => (TreeNodeData)GetValue(TreeMapNodeDataProperty);
            set => SetValue(TreeMapNodeDataProperty, value);
        }

        public TreeMap()
        {
            // Gives each instance its own TreeNodeData as a local value, since the registered
            // default is null.
            TreeMapNodeData = new TreeNodeData();
            InitializeComponent();
            this.SizeChanged += TreeMap_SizeChanged;
            this.IsVisibleChanged += TreeMap_IsVisibleChanged;
        }

        private void TreeMap_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue is the boxed new IsVisible value, so each time the control is shown its
            // tiles are recreated for the current size.
            if ((bool)e.NewValue &&
                TreeMapNodeData != null &&
                TreeMapNodeData.TreeNodeCollection != null)
            {
                TreeMapNodeData.Rebuild = true;
                HandleCalcLayout(TreeMapNodeData.TreeNodeCollection);
            }
        }
        private void TreeMap_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (TreeMapNodeData != null && TreeMapNodeData.TreeNodeCollection != null)
            {
                // Any resize forces full recreation, because existing tiles keep the size and
                // position they were built with.
                TreeMapNodeData.Rebuild = true;
                HandleCalcLayout(TreeMapNodeData.TreeNodeCollection);
            }
        }

        private void HandleCalcLayout(List<TreeNodeViewModel> treeNodeData)
        {
            // Size is read here on the UI thread, before the background task starts, because
            // dependency properties can't be read from another thread.
            double width = ActualWidth;
            double height = ActualHeight;
            if (treeNodeData.Count == 0)
            {
                return;
            }
            if (width <= 0 || height <= 0)
            {
                return;
            }

            // Fire-and-forget: each call starts its own task, and any exception it throws isn't
            // observed here.
            _ = Task.Run(async () =>
            {
                await CalcLayoutAsync(new Rect(0, 0, width, height), treeNodeData);
            });
        }
        private async Task CalcLayoutAsync(Rect rc, List<TreeNodeViewModel> models)
        {
            var squarifyLayout = new SquarifyLayout();
            List<TreeNodeInputItem> inputItems = ConvertNodesToInputItems(models);

            var outputItems = squarifyLayout.SquarifyMath(rc, inputItems, true);

            await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Rebuild is read when this delegate runs on the dispatcher, not when the layout
                // was requested.
                AddPanelsToContainer(outputItems, TreeMapNodeData.Rebuild);
            }));
        }
        public void AddPanelsToContainer(List<TreeNodeOutputItem> outputItems, bool rebuild)
        {
            if (rebuild)
            {
                layoutGrid.Children.Clear();

                foreach (var itemData in outputItems)
                {
                    var treeMapItem = new TreeMapNodeGrid(itemData);
                    // 创建绑定
                    var binding = new Binding("TreeNodeClickCommand"); // 绑定到父类的属性
                    // Source is the DataContext object at creation time, so each tile keeps that
                    // instance's TreeNodeClickCommand even if DataContext changes later.
                    binding.Source = DataContext; // 获取父类实例作为绑定源
                    BindingOperations.SetBinding(treeMapItem, TreeMapNodeGrid.CommandProperty, binding);
                    layoutGrid.Children.Add(treeMapItem);
                }
            }
            else
            {
                // In-place path: each existing tile takes the first output item with the same
                // Extension. Tiles with no match keep their old data, and extra output items get
                // no tile.
                for (int i = 0; i < layoutGrid.Children.Count; i++)
                {
                    var child = layoutGrid.Children[i];
                    if (child is TreeMapNodeGrid treeMapItem)
                    {
                        var newItemData = outputItems.FirstOrDefault(item => item.Extension == treeMapItem.ItemData.Extension);
                        if (newItemData != null)
                        {
                            treeMapItem.SetData(newItemData);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Maps view models to layout input and sorts by Weight descending. Weights 3, 10, 5 come
        /// out as 10, 5, 3, and equal weights keep their input order because OrderByDescending is
        /// stable.
        /// </summary>
        private List<TreeNodeInputItem> ConvertNodesToInputItems(List<TreeNodeViewModel> nodes)
        {
            return nodes
                        .Select(node => new TreeNodeInputItem
                        {
                            Value = node.TreeNodeModel.NodeValue,
                            Weight = node.TreeNodeModel.NodeWeight,
                            Content = node.TreeNodeModel.Name,
                            Extension = node.TreeNodeModel.Extension,
                        })
                        .ToList()
                        .OrderByDescending(item => item.Weight).ToList();
        }

        public override void HandleThemeColorChanged()
        {
           
        }
    }
}
