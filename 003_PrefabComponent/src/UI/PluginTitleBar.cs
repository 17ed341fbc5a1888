using System.Windows;
using System.Windows.Controls;
using Privotec.UI;
using Privotec.UI.Controls;

namespace PrefabComponent.UI
{
    /// <summary>
    /// A plug-in title bar: head elements, the title label, then tail elements on the right, and
    /// a context menu that derived bars fill when it opens.
    /// </summary>
    public class PluginTitleBar : DockPanel
    {
        private readonly StackPanel _head = new StackPanel { Orientation = Orientation.Horizontal };
        private readonly StackPanel _tail = new StackPanel { Orientation = Orientation.Horizontal };

        public PluginTitleBar()
        {
            LastChildFill = true;
            TitleLabel.VerticalAlignment = VerticalAlignment.Center;
            TitleLabel.SetForegroundKey(BrushKeys.C1);
            SetDock(_head, Dock.Left);
            SetDock(TitleLabel, Dock.Left);
            SetDock(_tail, Dock.Right);
            Children.Add(_head);
            Children.Add(TitleLabel);
            Children.Add(_tail);
            Children.Add(new FrameworkElement());
            ContextMenu = new ContextMenu();
            ContextMenu.Opened += OnContextMenuOpened;
        }

        public ContentControl TitleLabel { get; } = new ContentControl();

        /// <summary>
        /// Adds an element at the front of the right-hand group.
        /// </summary>
        public void AddTailElements(UIElement element)
        {
            _tail.Children.Insert(0, element);
        }

        /// <summary>
        /// Adds an element at the end of the left-hand group, before the title.
        /// </summary>
        public void AddHeadElements(UIElement element)
        {
            _head.Children.Add(element);
        }

        public void ClearElements()
        {
            _head.Children.Clear();
            _tail.Children.Clear();
        }

        protected virtual void OnContextMenuOpened(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Refreshes what the bar shows from its bindings.
        /// </summary>
        public virtual void UpdateTarget()
        {
        }
    }
}
