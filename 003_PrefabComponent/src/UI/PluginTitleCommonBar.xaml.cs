/*
 * A plugin title bar whose extra controls and context menu are built in code from a
 * PluginTitleBarViewModel bound through ViewModel. When that property changes, OnViewModelChanged
 * clears earlier elements and binds the title text. It then adds an icon, dropdowns or tag toggles
 * depending on which view model subtype arrives, and rebuilds the menu. GetMenuList turns each
 * menu model, with its children, into a bound MenuItem and records it in _menuList, and
 * OnContextMenuOpened inserts these items at the top of the context menu. UpdateTarget re-creates
 * the ViewModel binding from the saved path and refreshes menu headers.
 */
using Privotec.UI;
using Privotec.UI.Controls;
using Privotec.UI.Tools;
using PrefabComponent.Model;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace PrefabComponent.UI
{
    public class PluginTitleCommonBar : PluginTitleBar
    {
        /// <summary>
        /// Inherits lets child elements in the tree read the same view model. The change callback
        /// rebuilds the bar each time the value changes.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(PluginTitleBarViewModel), typeof(PluginTitleCommonBar), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, OnViewModelChanged));
        private static void OnViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var titleBar = d as PluginTitleCommonBar;
            // Earlier head and tail elements are cleared first, so a second view model does not
            // stack its controls on top of the first one's.
            titleBar.ClearElements();
            if (e.NewValue is PluginTitleBarViewModel viewModel)
            {
                titleBar.TitleLabel.SetBinding(ContentControl.ContentProperty, new Binding("BaseBarModel.PluginName")
                {
                    Source = viewModel,
                    Converter = new KeyToTextConverter()
                });

                // The subtype checks are separate ifs, not else-ifs, so a view model matching
                // several of these types gets each matching control.
                if (viewModel is PluginDropdownIconBarViewModel iconModel)
                {
                    PrivotecIcon icon = new PrivotecIcon()
                    {
                        Margin = new System.Windows.Thickness(0,0,8,0),
                        Width = 16,
                        Height = 16,
                    };
                    icon.SetBinding(PrivotecIcon.ToolTipProperty, new Binding("IconBarModel.IconToolTip") { Source = iconModel, Mode = BindingMode.OneWay, Converter = new KeyToTextConverter() });
                    icon.SetBinding(PrivotecIcon.IconGeometryProperty, new Binding("IconBarModel.IconGeometryKey") { Source = iconModel, Mode = BindingMode.OneWay, Converter = new ResourceKeyConverter() });
                    // Visibility is two-way, so hiding the icon through the control writes false
                    // back to IconBarModel.IsVisible.
                    icon.SetBinding(PrivotecIcon.VisibilityProperty, new Binding("IconBarModel.IsVisible") { Source = iconModel, Mode = BindingMode.TwoWay, Converter = new BoolToVisibilityConverter() });
                    icon.MouseDown += (s, c) =>
                    {
                        iconModel.MouseDown?.Invoke(s, c);
                    };
                    icon.MouseUp += (s, l) =>
                    {
                        iconModel.MouseUp?.Invoke(s, l);
                    };
                    titleBar.AddTailElements(icon);
                }

                if (viewModel is PluginDropdownBarViewModel dropdownModel)
                {
                    // Walks the dropdown list from last to first, so the last model's combo box
                    // reaches AddTailElements first: with models [A, B], B is added, then A.
                    for (int i = dropdownModel.DropdownModel.Count - 1; i >= 0; i--)
                    {
                        PluginDropdownModel drp = dropdownModel.DropdownModel[i];
                        PrivotecBorderComboBox cbox = new PrivotecBorderComboBox()
                        {
                            Margin = new System.Windows.Thickness(0, 0, 0, 0),
                        };
                        cbox.SetBinding(MinWidthProperty, new Binding("MinWidth") { Source = drp });
                        cbox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("ItemsSource") { Source = drp, Converter = new KeyListToTextConverter() });
                        // Two-way SelectedIndex keeps the model's index in step with the user's
                        // choice. SelectionChanged is also forwarded to the model's own callback.
                        cbox.SetBinding(Selector.SelectedIndexProperty, new Binding("SelectedIndex") { Source = drp, Mode = BindingMode.TwoWay });
                        cbox.SelectionChanged += (s, r) =>
                        {
                            drp.SelectionChanged?.Invoke(s, r);
                        };
                        titleBar.AddTailElements(cbox);
                    }
                }

                if (viewModel is PluginDropdownIconWithTagBarViewModel tagModel)
                {
                    StackPanel panel = new StackPanel() { Orientation = Orientation.Horizontal };
                    foreach (var tag in tagModel.TagBarModel)
                    {
                        panel.Children.Add(CreatePrivotecTag(tag.ContentKey, tag.IsChecked, tag.Tag, tagModel.OnPluginTagChecked));
                    }
                    titleBar.AddHeadElements(panel);
                }

                // The menu is rebuilt for every non-null view model, so MenuModel must not be null
                // at this point.
                titleBar.UpdateMenuList(viewModel.MenuModel);
            }
        }

        /// <summary>
        /// Builds a small checkable tag showing the text for contentKey; checking it passes the
        /// caller's tag object to onTagChecked. The handler is attached before IsChecked is set, so
        /// if the control raises Checked on that assignment, an initial true state also reaches
        /// onTagChecked.
        /// </summary>
        static PrivotecTag CreatePrivotecTag(string contentKey, bool isChecked, object tag, PluginTagChecked onTagChecked)
        {
            var privotecTag = new PrivotecTag
            {
                Margin = new System.Windows.Thickness(5,3,5,3),
                Padding = new System.Windows.Thickness(7,0,7,0),
                Size = Privotec.UI.Attach.WidgetSize.Small,
            };
            privotecTag.SetContentKey(contentKey);
            privotecTag.Checked += (s, e) =>
            {
                onTagChecked?.Invoke(tag);
            };
            privotecTag.IsChecked = isChecked;
            return privotecTag;
        }

        /// <summary>
        /// Every MenuItem built by GetMenuList, nested children included, since GetMenuList adds
        /// each item it creates. Because this is a set, the repeated add of a top item in
        /// UpdateMenuList has no effect.
        /// </summary>
        private HashSet<MenuItem> _menuList { get; } = new HashSet<MenuItem>();

        /// <summary>
        /// Only fills _menuList. The items are placed in a context menu later by
        /// OnContextMenuOpened, which builds its own fresh set.
        /// </summary>
        public void UpdateMenuList(PluginMenuModel menuModel)
        {
            _menuList.Clear();
            foreach (var item in menuModel.MenuList)
            {
                MenuItem topItem = GetMenuList(item, menuModel);
                _menuList.Add(topItem);
            }
        }

        /// <summary>
        /// Recursively builds a MenuItem whose header, check state, checkability and Tag are bound
        /// to itemModel, then appends a child item for each entry of ChildMenuList.
        /// </summary>
        private MenuItem GetMenuList(PluginMenuItemModel itemModel, PluginMenuModel pluginMenu)
        {
            MenuItem item = new MenuItem();
            _menuList.Add(item);
            item.SetBinding(HeaderedItemsControl.HeaderProperty, new Binding("HeaderName") { Source = itemModel, Converter = new KeyToTextConverter() });
            item.SetBinding(MenuItem.IsCheckedProperty, new Binding("IsChecked") { Source = itemModel, Mode = BindingMode.TwoWay });
            item.SetBinding(MenuItem.IsCheckableProperty, new Binding("IsCheckable") { Source = itemModel, Mode = BindingMode.TwoWay });
            item.SetBinding(MenuItem.TagProperty, new Binding("Tag") { Source = itemModel, Mode = BindingMode.TwoWay });
            // Checking an item clears IsChecked on every other top-level model with the same
            // GroupName; nested child models are not searched. For example, with A and B in one
            // group and B checked, checking A sets B.IsChecked to false.
            item.Checked += (s, e) =>
            {
                // Matching uses the model header key, so headers must be unique: a duplicate
                // header resolves to the first match only.
                if (s is MenuItem && itemModel.HeaderName is string headerName)
                {
                    PluginMenuItemModel checkedModel = pluginMenu.MenuList.FirstOrDefault(r => r.HeaderName == headerName);
                    if (checkedModel != null)
                    {
                        var group = checkedModel.GroupName;
                        foreach (PluginMenuItemModel model in pluginMenu.MenuList.Where(r => r.HeaderName != headerName).ToList())
                        {
                            if (model.GroupName == group)
                            {
                                model.IsChecked = false;
                            }
                        }
                    }
                }
                itemModel.Checked?.Invoke(s, e);
            };
            item.Click += (s, e) =>
            {
                itemModel.Click?.Invoke(s, e);
            };
            // If no top-level model in MenuList is still checked after the uncheck, the item is
            // checked again, so the last checked entry cannot be cleared.
            item.Unchecked += (s, e) =>
            {
                if (s is MenuItem menu && menu.Header is string headerName)
                {
                    PluginMenuItemModel checkedModel = pluginMenu.MenuList.FirstOrDefault(r => r.HeaderName == headerName);
                    bool isAnyChecked = pluginMenu.MenuList.Any(r => r.IsChecked);
                    if (!isAnyChecked)
                    {
                        menu.IsChecked = true;
                    }
                }
            };
            if (itemModel.ChildMenuList != null && itemModel.ChildMenuList.Count > 0)
            {
                foreach (var subItem in itemModel.ChildMenuList)
                {
                    item.Items.Add(GetMenuList(subItem, pluginMenu));
                }
            }
            return item;
        }

        /// <summary>
        /// Acts only on the first opening, because the handler unsubscribes itself and the menu
        /// items are inserted once. Each top item is inserted at index 0, ahead of the separator,
        /// so they appear in reverse order: MenuList [A, B] gives B, A, separator, then the
        /// existing entries.
        /// </summary>
        protected override void OnContextMenuOpened(object sender, RoutedEventArgs e)
        {
            if (sender is not ContextMenu context)
            {
                return;
            }

            context.Opened -= OnContextMenuOpened;
            _menuList.Clear();
            if (ViewModel != null && ViewModel.MenuModel.MenuList.Count > 0)
            {
                context.Items.Insert(0, new Separator());
            }

            if (ViewModel != null && ViewModel.MenuModel != null)
            {
                foreach (var item in ViewModel.MenuModel.MenuList)
                {
                    MenuItem topItem = GetMenuList(item, ViewModel.MenuModel);
                    context.Items.Insert(0, topItem);
                }
            }
        }

        public PluginTitleCommonBar()
        {
            SetBinding("PluginBarModel");
        }

        string _bindingName = string.Empty;
        public void SetBinding(string Name)
        {
            _bindingName = Name;
            // The binding has no Source, so its path resolves against this control's DataContext.
            // The constructor uses the path PluginBarModel.
            SetBinding(ViewModelProperty, new Binding(Name) { Mode = BindingMode.OneWay });
        }

        public PluginTitleBarViewModel ViewModel
        {
            get { return (PluginTitleBarViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// Rebinding can fire OnViewModelChanged, which rebuilds _menuList. The snapshot taken
        /// beforehand is put back, so the set again holds the items already shown, and their header
        /// bindings are then re-evaluated through their converter.
        /// </summary>
        public override void UpdateTarget()
        {
            var shownItems = _menuList.ToList();
            BindingOperations.ClearBinding(this, ViewModelProperty);
            SetBinding(_bindingName);
            _menuList.Clear();
            _menuList.UnionWith(shownItems);
            if (_menuList.Count > 0)
            {
                foreach (var item in _menuList)
                {
                    BindingExpression expression = BindingOperations.GetBindingExpression(item, HeaderedItemsControl.HeaderProperty);
                    expression.UpdateTarget();
                }
            }
        }
    }
}
