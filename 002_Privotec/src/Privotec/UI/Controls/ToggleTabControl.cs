using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// A row of tabs of which one is selected; the first tab starts selected. Selecting another
    /// tab raises SelectionChanged with its item.
    /// </summary>
    public class ToggleTabControl : ContentControl
    {
        private readonly StackPanel _panel = new StackPanel { Orientation = Orientation.Horizontal };
        private readonly List<PrivotecTag> _tags = new List<PrivotecTag>();
        private List<ToggleTabItem> _tabItems = new List<ToggleTabItem>();

        public ToggleTabControl()
        {
            Content = _panel;
        }

        public event Action<ToggleTabItem> SelectionChanged;

        public List<ToggleTabItem> TabItems
        {
            get { return _tabItems; }
            set
            {
                _tabItems = value ?? new List<ToggleTabItem>();
                BuildTabs();
            }
        }

        public ToggleTabItem SelectedItem { get; private set; }

        private void BuildTabs()
        {
            _panel.Children.Clear();
            _tags.Clear();
            SelectedItem = null;
            foreach (var item in _tabItems)
            {
                var tag = new PrivotecTag { Content = item.Header, Tag = item };
                tag.Click += (s, e) => Select((ToggleTabItem)((PrivotecTag)s).Tag, true);
                _tags.Add(tag);
                _panel.Children.Add(tag);
            }
            if (_tabItems.Count > 0)
            {
                Select(_tabItems[0], false);
            }
        }

        private void Select(ToggleTabItem item, bool raise)
        {
            foreach (var tag in _tags)
            {
                tag.IsChecked = tag.Tag == item;
            }
            if (SelectedItem == item)
            {
                return;
            }
            SelectedItem = item;
            if (raise)
            {
                SelectionChanged?.Invoke(item);
            }
        }
    }
}
