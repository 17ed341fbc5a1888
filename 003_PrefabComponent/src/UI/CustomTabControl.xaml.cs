/*
 * Wraps a tab control bound to a CustomTabControlViewModel. It keeps a tab selected, reports
 * selection changes to the view model, and scrolls the selected tab toward the centre of the
 * header strip. When the headers are wider than the control, it shows an overflow icon that opens
 * a drop-down menu of all tabs. The menu is built on first open and cached in _contextMenu, and
 * any change to the view model's tab collection discards it so the next open rebuilds it from the
 * current items. Layout helpers find the scroll viewer, tab panel and icon by a depth-first visual
 * tree search.
 */
using Privotec.UI.Controls;
using Newtonsoft.Json;
using PrefabComponent.Base;
using PrefabComponent.Interface;
using PrefabComponent.Model;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace PrefabComponent.UI
{
    /// <summary>
    /// Interaction logic for CustomTabControl.xaml
    /// </summary>
    public partial class CustomTabControl : BasePrefab
    {
        /// <summary>
        /// Cached overflow menu; null means it is rebuilt on the next icon click.
        /// </summary>
        private ContextMenu _contextMenu;

        public CustomTabControl()
        {
            InitializeComponent();
            DataContextChanged += CustomTabControlDataContextChanged;
        }

        private void CustomTabControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing first makes this wiring run only once. The first DataContext must be a
            // CustomTabControlViewModel, otherwise the cast yields null and the collection
            // subscription cannot be made.
            DataContextChanged -= CustomTabControlDataContextChanged;
            _tabControl.Items.CurrentChanged += OnCurrentChanged;
            (DataContext as CustomTabControlViewModel).CustomTabItems.CollectionChanged += CustomTabItemsCollectionChanged;
        }

        private void OnCurrentChanged(object sender, EventArgs e)
        {
            // With no selection (SelectedIndex -1) and at least one tab, select the first tab so
            // the control does not sit unselected while tabs exist.
            if (_tabControl.SelectedIndex == -1)
            {
                if (_tabControl.Items?.Count > 0)
                {
                    _tabControl.SelectedIndex = 0;
                }
            }
        }

        private void CustomTabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl tabControl = sender as TabControl;
            // Skip events that leave nothing selected; there is no tag to report and no tab to
            // centre.
            if (tabControl == null || tabControl.SelectedItem == null)
            {
                return;
            }
            (DataContext as CustomTabControlViewModel)?.OnTabSelectionChanged?.Invoke((tabControl.SelectedItem as CustomTabItemViewModel)?.Tag);
            // Re-centre only when a previous item was deselected; a first selection has an empty
            // RemovedItems and keeps the current scroll position.
            if(e.RemovedItems?.Count > 0)
            {
                MoveSelectItemToCeneter(tabControl);
            }
        }

        private void CustomTabItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Clearing and dropping the cache forces OnShowMenuItems to rebuild the menu, so the
            // entries and their index tags match the new collection.
            _contextMenu?.Items?.Clear();
            _contextMenu = null;
        }

        /// <summary>
        /// Depth-first search that checks each child before descending into it and returns the
        /// first descendant of type T, or null when none exists.
        /// </summary>
        private static T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child is T)
                {
                    return child as T;
                }
                var childOfChild = FindVisualChild<T>(child);
                if (childOfChild is not null)
                {
                    return childOfChild;
                }
            }
            return null;
        }

        /// <summary>
        /// Offset that centres the selected tab: the widths of the tabs before it, plus half its
        /// own width, minus half the viewport width. For example, two earlier tabs 100 wide, a
        /// selected tab 80 wide and a 300 viewport give 200 + 40 - 150 = 90. Returns 0 for the
        /// first tab and null when nothing is selected. It assumes containers exist for every tab
        /// up to the selected one.
        /// </summary>
        private static double? CalculateHorizontalOffset(TabControl tabControl, ScrollViewer scrollViewer)
        {
            double? offset = null;
            if (tabControl.SelectedIndex != -1)
            {
                if (tabControl.SelectedIndex == 0)
                {
                    return offset = 0;
                }
                TabItem selectedTabItem = (TabItem)tabControl.ItemContainerGenerator.ContainerFromIndex(tabControl.SelectedIndex);
                double halfViewWidth = scrollViewer.ViewportWidth / 2;
                var hiHalfWidth = selectedTabItem.ActualWidth / 2;
                double previousTabItemsWidth = 0;
                for (int i = 0; i < tabControl.SelectedIndex; i++)
                {
                    TabItem previousTabItem = (TabItem)tabControl.ItemContainerGenerator.ContainerFromIndex(i);
                    previousTabItemsWidth += previousTabItem.ActualWidth;
                }
                previousTabItemsWidth = previousTabItemsWidth + hiHalfWidth - halfViewWidth;
                return offset = previousTabItemsWidth;
            }
            return offset;
        }
        /// <summary>
        /// Centring and overflow-icon visibility both depend on actual widths, so both are
        /// recomputed on every resize.
        /// </summary>
        private void CustomTabControlSizeChanged(object sender, SizeChangedEventArgs e)
        {
            TabControl tabControl = sender as TabControl;
            MoveSelectItemToCeneter(tabControl);
            UpdateMoreIconStatus(tabControl);
        }

        private static void UpdateMoreIconStatus(TabControl tabControl)
        {
            var tabPanel = FindVisualChild<TabPanel>(tabControl);
            var privotecIcon = FindVisualChild<PrivotecIcon>(tabControl);
            if (tabPanel is not null && privotecIcon is not null)
            {
                // The icon is shown only while the header panel is wider than the control, meaning
                // some headers are cut off.
                privotecIcon.Visibility = tabControl.ActualWidth < tabPanel.ActualWidth ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private static void MoveSelectItemToCeneter(TabControl tabControl)
        {
            var scrollViewer = FindVisualChild<ScrollViewer>(tabControl);
            if (scrollViewer != null)
            {
                var offSet = CalculateHorizontalOffset(tabControl, scrollViewer);
                if (offSet.HasValue)
                {
                    scrollViewer.ScrollToHorizontalOffset(offSet.Value);
                }
            }
        }

        private void OnShowMenuItems(object sender, MouseButtonEventArgs e)
        {
            // Act only when the view model is present and the click came from the overflow icon.
            if (DataContext is not CustomTabControlViewModel tabControlViewModel || sender is not PrivotecIcon)
            {
                return;
            }
            if (_contextMenu == null)
            {
                _contextMenu = new ContextMenu();
                var index = 0;
                foreach (var item in tabControlViewModel.CustomTabItems)
                {
                    // Tag stores the item's position in the collection, and the click handler
                    // selects that index. This is why the cache must be dropped whenever the
                    // collection changes.
                    MenuItem menuItem = new()
                    {
                        Header = CreateDropDownItem(item, tabControlViewModel),
                        Tag = index
                    };
                    menuItem.Click += (s, i) =>
                    {
                        var tabControl = FindVisualChild<TabControl>(this);
                        tabControl.SelectedIndex = (int)menuItem.Tag;
                    };
                    index++;
                    _contextMenu.Items.Add(menuItem);
                }
            }
            var tabC = FindVisualChild<TabControl>(this);
            // Check marks are refreshed on every open, including with a cached menu, so that only
            // the currently selected tab is ticked.
            for(var i = 0; i < _contextMenu.Items.Count; i++)
            {
                (_contextMenu.Items[i] as MenuItem).IsChecked = (i == tabC.SelectedIndex);
            }
            _contextMenu.IsOpen = true;
            // After the menu opens, it is shifted by 10 units horizontally and vertically.
            _contextMenu.HorizontalOffset = 10;
            _contextMenu.VerticalOffset = 10;
        }

        /// <summary>
        /// Builds a menu header that mirrors a tab header: the title in the view model's header
        /// weight, followed by a smaller, top-aligned superscript only when the item's superscript
        /// is non-empty.
        /// </summary>
        private static StackPanel CreateDropDownItem(CustomTabItemViewModel itemViewModel, CustomTabControlViewModel tabControlViewModel)
        {
            StackPanel stackPanel = new StackPanel()
            {
                Orientation = Orientation.Horizontal
            };
            TextBlock textBlock = new TextBlock()
            {
                Text = itemViewModel.HeaderContent,
                VerticalAlignment = VerticalAlignment.Center,
                Padding = new Thickness(0, 0, 5, 0),
                FontWeight = tabControlViewModel.HeaderFontWeight
            };
            stackPanel.Children.Add(textBlock);
            if(!string.IsNullOrEmpty(itemViewModel.SuperScript))
            {
                TextBlock superScriptTextBlock = new TextBlock()
                {
                    Text = itemViewModel.SuperScript,
                    FontSize = tabControlViewModel.SuperScriptFontSize,
                    FontWeight = tabControlViewModel.SuperScriptFontWeight,
                    VerticalAlignment = VerticalAlignment.Top
                };
                stackPanel.Children.Add(superScriptTextBlock);
            }
            return stackPanel;
        }
    }
}
