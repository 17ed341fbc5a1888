/*
 * Draws one tree-map tile: a Grid placed by its Margin at the rectangle the layout computed,
 * showing the item's content and formatted value in a key/value text block. Its background brush
 * is picked from the value by a gradient palette. Left presses are split into single and double
 * clicks by a 200 ms DispatcherTimer, and either kind executes the bound Command with one shared
 * TreeMapNodeCommandParameter whose ClickType is set just before. SetData refreshes text and brush
 * so the parent can reuse the tile, but it leaves size and position unchanged.
 */
using PrefabComponent.Base;
using PrefabComponent.Model;
using PrefabComponent.Util.Tools.Converter;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace PrefabComponent.UI
{
    public class TreeMapNodeGrid : Grid
    {
        /// <summary>
        /// TreeMap matches tiles to new layout items by this item's Extension.
        /// </summary>
        public TreeNodeOutputItem ItemData { get; set; }

        private KeyValueViewModel _keyValueViewModel = new KeyValueViewModel();
        private KeyValueTextBlock _keyValueControl = new KeyValueTextBlock();
        private Dictionary<string, string> _resourceKey = new Dictionary<string, string>();
        /// <summary>
        /// Turns an item value into the resource key of its background brush.
        /// </summary>
        private GradientColorPaletteViewModel colorPaletteViewModel = new GradientColorPaletteViewModel();
        public TreeMapNodeGrid(TreeNodeOutputItem itemData)
        {
            ItemData = itemData;
            Rect rect = itemData.ItemRect;
            double value = itemData.Value;
            var content = itemData.Content;
            // Size is rounded to two decimals, so 123.4567 becomes 123.46. The offset in Margin
            // isn't rounded.
            Width = Math.Round(rect.Width, 2);
            Height = Math.Round(rect.Height, 2);
            // With left and top alignment every tile sits in the same grid cell, and the Margin
            // offset alone positions it.
            Margin = new Thickness(rect.Left, rect.Top, 0, 0);
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Top;
            var gridWrapper = new StackPanel
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            _keyValueViewModel.SetData(content.ToString(), ValueConverter.ConvertPercentageValueForQuote(value), "");
            _keyValueViewModel.SetDisplayScheme(TextBlockOutputScheme.HighlightedText, TextBlockOutputScheme.HighlightedText, false, true, false, false, true);

            _keyValueControl.DataContext = _keyValueViewModel;
            gridWrapper.Children.Add(_keyValueControl);

            Children.Add(gridWrapper);
            // One parameter object per tile, reused for every click; its ClickType is overwritten
            // before each Execute.
            CommandParameter = new TreeMapNodeCommandParameter()
            {
                ItemData = itemData
            };
            this.MouseLeftButtonDown += TreeMapNode_MouseLeftButtonDown;


            _doubleClickTimer = new DispatcherTimer();
            // A second press within this window counts as a double click.
            _doubleClickTimer.Interval = TimeSpan.FromMilliseconds(200);
            _doubleClickTimer.Tick += DoubleClickTimer_Tick;
            // Ends in BindResourceKey, so the background is already bound at construction.
            InitializeResource();
        }

        public void BindResourceKey()
        {
            string key = colorPaletteViewModel.GetBrushKey(ItemData.Value);
            // Unlike a fixed brush, a resource reference is looked up again when the resource
            // dictionaries change, so a theme switch recolours the tile.
            this.SetResourceReference(BackgroundProperty, key);
        }
        public void SetData(TreeNodeOutputItem newItemData)
        {
            // Only NaN is rejected, and the tile then keeps its old data and brush. Infinite
            // values pass.
            if (!IsValidRect(newItemData.ItemRect))
            {
                return;
            }
            ItemData = newItemData;
            double value = newItemData.Value;
            var content = newItemData.Content;

            _keyValueViewModel.SetData(content.ToString(), ValueConverter.ConvertPercentageValueForQuote(value), "");
            _keyValueViewModel.SetDisplayScheme(TextBlockOutputScheme.HighlightedText, TextBlockOutputScheme.HighlightedText, false, true, false, false, true);
            // Setting the same view model again wouldn't notify, so clearing it to null first
            // makes the text block re-read its bindings.
            _keyValueControl.DataContext = null;
            _keyValueControl.DataContext = _keyValueViewModel;
            BindResourceKey();
        }
      
        /// <summary>
        /// 触发的点击事件
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(
                "Command",
                typeof(ICommand),
                typeof(TreeMapNodeGrid),
                new PropertyMetadata(null));

        //点击时带上的参数
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(
                "CommandParameter",
                typeof(object),
                typeof(TreeMapNodeGrid),
                new PropertyMetadata(null));

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }
        private readonly DispatcherTimer _doubleClickTimer;
        private bool _isDoubleClick;

        /// <summary>
        /// The first press starts the timer, and a second press while it runs stops it and raises a
        /// double click at once. Presses at 0 and 150 ms give a double click at 150 ms; a lone
        /// press at 0 gives a single click when the timer ticks at about 200 ms.
        /// </summary>
        private void TreeMapNode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_doubleClickTimer.IsEnabled)
            {
                _isDoubleClick = true;
                _doubleClickTimer.Stop();
                OnMouseDoubleClick(sender, e);
            }
            else
            {
                _isDoubleClick = false;
                _doubleClickTimer.Start();
            }
        }
        private void DoubleClickTimer_Tick(object sender, EventArgs e)
        {
            // Stopped on each tick so it fires once per first press. A single click is reported
            // only if no second press marked a double click.
            _doubleClickTimer.Stop();
            if (!_isDoubleClick)
            {
                OnMouseSingleClick(this, null);
            }
        }

        /// <summary>
        /// Returns without action when no Command is bound or the parameter isn't a
        /// TreeMapNodeCommandParameter. Execute is called without consulting CanExecute.
        /// </summary>
        protected virtual void OnMouseSingleClick(object sender, MouseButtonEventArgs e)
        {
            if (Command == null)
            {
                return;
            }

            if (!(CommandParameter is TreeMapNodeCommandParameter origin))
            {
                return;
            }

            origin.ClickType = TreeMapNodeClickType.Click;

            Command.Execute(origin);
        }

        protected virtual void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Command == null)
            {
                return;
            }
            if (!(CommandParameter is TreeMapNodeCommandParameter origin))
            {
                return;
            }

            origin.ClickType = TreeMapNodeClickType.DoubleClick;

            Command.Execute(origin);
        }
        private bool IsValidRect(Rect rect)
        {
            return !double.IsNaN(rect.Width)
                && !double.IsNaN(rect.Height)
                && !double.IsNaN(rect.Left)
                && !double.IsNaN(rect.Top);
        }
        /// <summary>
        /// An empty dictionary is ignored. Otherwise the given instance itself, not a copy,
        /// replaces the map, and the background is bound again.
        /// </summary>
        public void SetResource(Dictionary<string, string> resourceKey)
        {
            if (resourceKey.Count > 0)
            {
                _resourceKey = resourceKey;
                BindResourceKey();
            }
        }
        private void InitializeResource()
        {
            // Seven entries, three Rise, one Data and three Fall, each mapped to a brush key.
            _resourceKey["pf_TreeMapNodeRise3"] = Privotec.UI.BrushKeys.Red4;
            _resourceKey["pf_TreeMapNodeRise2"] = Privotec.UI.BrushKeys.Red3;
            _resourceKey["pf_TreeMapNodeRise1"] = Privotec.UI.BrushKeys.Red2;
            _resourceKey["pf_TreeMapNodeData"] = Privotec.UI.BrushKeys.Gray5;
            _resourceKey["pf_TreeMapNodeFall1"] = Privotec.UI.BrushKeys.Green2;
            _resourceKey["pf_TreeMapNodeFall2"] = Privotec.UI.BrushKeys.Green3;
            _resourceKey["pf_TreeMapNodeFall3"] = Privotec.UI.BrushKeys.Green4;
            
            BindResourceKey();
        }
    }
}
