/*
 * Holds the data for a nested tree-map view: a generic parent-linked tree whose nodes carry
 * IconNodeViewModel wrappers around IconNodeModel, plus observable title and style settings. Each
 * IconNodeModel reads its name, display text, weight and value from its dictionaries, using keys
 * held in a DataKeyManager. Several nodes can share one manager, so changing a key through one
 * node changes it for all of them. Layout rectangles are pixel-aligned as they are stored. The
 * tree can be walked depth-first, either applying an action to each node or also building a
 * matching nested XML structure.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.Core;
using Privotec.UI;
using PrefabComponent.Base;
using PrefabComponent.UI;
using PrefabComponent.Util;

namespace PrefabComponent.Model
{
    public class TreeNode<T>
    {
        public TreeNode(T value) { Value = value; }
        public T Value { get; set; }

        public List<TreeNode<T>> Children
        {
            get => _children;
            // Copies the items into the existing list instead of replacing it. Unlike AddChild,
            // this does not set each child's parent, so GetParent on those children keeps its
            // earlier value.
            set
            {
                _children.Clear();
                _children.AddRange(value);
            }
        }

        private readonly List<TreeNode<T>> _children = new List<TreeNode<T>>();
        private TreeNode<T> _parent = null;

        public T GetParentValue()
        {
            // Gives default(T), which is null for reference types, when the node has no parent.
            return _parent == null ? default(T) : _parent.Value;
        }

        private bool _isRoot;

        public TreeNode<T> GetParent()
        {
            return _parent;
        }

        public bool IsRoot()
        {
            return _isRoot;
        }

        public bool ParentIsRoot()
        {
            // Is false when there is no parent, and true only when the parent was marked with
            // SetRoot(true).
            return _parent is {_isRoot: true};
        }

        public void SetRoot(bool isRoot)
        {
            _isRoot = isRoot;
        }

        /// <summary>
        /// Links the child back to this node. The child is not removed from any earlier parent's
        /// list.
        /// </summary>
        public void AddChild(TreeNode<T> child)
        {
            child._parent = this;
            _children.Add(child);
        }

        /// <summary>
        /// Pre-order, depth-first: the action sees a node before any of its descendants, and
        /// children in list order.
        /// </summary>
        public void Traverse(Action<TreeNode<T>> action)
        {
            action(this);
            foreach (var child in _children)
            {
                child.Traverse(action);
            }
        }

        /// <summary>
        /// Appends a new "Node" element to parentElement before calling the action, so the action
        /// can fill it. Each child's element then nests under it. For example, a root with two leaf
        /// children, traversed under element X, gives X one Node element containing two Node
        /// elements.
        /// </summary>
        public void Traverse(Action<TreeNode<T>, XElement> action, XElement parentElement)
        {
            var element = new XElement("Node");
            parentElement.Add(element);

            action(this, element);
            foreach (var child in _children)
            {
                child.Traverse(action, element);
            }
        }
    }

    public partial class NestedTreeMapModel : BaseViewModel
    {
        [ObservableProperty] private TreeNode<IconNodeViewModel> treeData;
        [ObservableProperty] private string title;
        [ObservableProperty] private string nodeLevelName;
    }

    public partial class MultiLevelTreeMapStyle : BaseViewModel
    {
        [ObservableProperty] private string titleBackgroundKey = BrushKeys.Transparent; //标题背景色
        [ObservableProperty] private bool isShowIcon = true; //是否显示图标
    }

    /// <summary>
    /// May be shared by many IconNodeModel instances, and each of them reads and writes these keys
    /// through it.
    /// </summary>
    public class DataKeyManager
    {
        public object DisplayKey { get; set; }

        public object WeightKey { get; set; }

        public object NameKey { get; set; }
    }

    public class IconNodeModel : BaseViewModel
    {
        private DataKeyManager _dataKeyManager;
        private Rect displayRect;
        private Rect titleRect;
        private Rect contentRect;
        public bool IsShowNode { get; set; } = true;

        // Node字段键值对,用来获取块区域Node的数据源起数值
        public Dictionary<object, object> NodeDataDirectory { get; set; } = new Dictionary<object, object>();

        // Display字段键值对,用来获取块区域显示的数据源起数值
        public Dictionary<object, object> DisplayDataDirectory { get; set; } = new Dictionary<object, object>();
        public TextFormattingHelper FormattedTitleText { get; set; } = new TextFormattingHelper();
        public IconNodeInfo IconNodeInfo { get; set; } = new IconNodeInfo();

        /// <summary>
        /// The manager must not be null, or the key properties throw. The dictionary lookups below
        /// also throw if the key they use is null.
        /// </summary>
        public IconNodeModel(DataKeyManager manager)
        {
            _dataKeyManager = manager;
        }

        public object DisplayKey
        {
            get => _dataKeyManager.DisplayKey;
            set => _dataKeyManager.DisplayKey = value;
        }

        public object WeightKey
        {
            get => _dataKeyManager.WeightKey;
            set => _dataKeyManager.WeightKey = value;
        }

        public object NameKey
        {
            get => _dataKeyManager.NameKey;
            set => _dataKeyManager.NameKey = value;
        }

        /// <summary>
        /// 数据源Node节点标题
        /// </summary>
        public string NodeName => NodeDataDirectory.TryGetValue(NameKey, out var obj) ? obj as string ?? string.Empty : string.Empty;

        /// <summary>
        /// 数据源DisplayValue为块区域的实际显示数值
        /// </summary>
        public string DisplayValue => DisplayDataDirectory.TryGetValue(DisplayKey, out var obj) ? obj as string ?? string.Empty : string.Empty;

        /// <summary>
        /// 数据源Weight示块区域的实际占比,用于计算块区域大小
        /// </summary>
        public double NodeWeight
        {
            get
            {
                // Falls back to a weight of 1 when the key is missing, the value is not a boxed
                // double, or it is NaN. A boxed int 5, for example, gives 1.
                if (!NodeDataDirectory.TryGetValue(WeightKey, out var obj))
                    return 1;

                if (obj is not double num) return 1;
                return double.IsNaN(num) ? 1 : num;
            }
        }

        public double NodeValue
        {
            get
            {
                // Looks up DisplayKey in NodeDataDirectory, not DisplayDataDirectory. It gives 0
                // when the key is missing, the value is not a double, or it is NaN.
                if (!NodeDataDirectory.TryGetValue(DisplayKey, out var obj))
                    return 0;
                if (obj is not double num) return 0;
                return double.IsNaN(num) ? 0 : num;
            }
        }

        /// <summary>
        /// 计算之后得出的块区域展示占比，总和为1，用于UI上块区域内部排列
        /// </summary>
        public double CalcNodeWeight { get; set; }


        public object Tag { get; set; }

        public Rect ItemRect
        {
            get => displayRect;
            // Each of X, Y, Width and Height is passed through MathHelper.PixelAlign before
            // storing, so the getter returns the aligned values. These setters raise no change
            // notification.
            set => displayRect = new Rect(
                MathHelper.PixelAlign(value.X),
                MathHelper.PixelAlign(value.Y),
                MathHelper.PixelAlign(value.Width),
                MathHelper.PixelAlign(value.Height));
        }

        public Rect TitleRect
        {
            get => titleRect;
            set => titleRect = new Rect(
                MathHelper.PixelAlign(value.X),
                MathHelper.PixelAlign(value.Y),
                MathHelper.PixelAlign(value.Width),
                MathHelper.PixelAlign(value.Height));
        }

        public Rect ContentRect
        {
            get => contentRect;
            set => contentRect = new Rect(
                MathHelper.PixelAlign(value.X),
                MathHelper.PixelAlign(value.Y),
                MathHelper.PixelAlign(value.Width),
                MathHelper.PixelAlign(value.Height));
        }

        public Geometry BorderRect { get; set; }

        public Rect RrawRect { get; set; }


        public Security NodeSecurity { get; set; }

        public DateTime UpdateTime { get; set; }
    }

    /// <summary>
    /// Used as the T of the tree in NestedTreeMapModel.TreeData, giving each tree node access to
    /// its IconNodeModel.
    /// </summary>
    public class IconNodeViewModel : BaseViewModel
    {
        public IconNodeModel NodeModel { get; set; }
    }
}
