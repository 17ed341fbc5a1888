/*
 * Builds a horizontal row of combo boxes from the Model.ComboxConfigs of the DataContext. Each
 * config item gets its own ComboBox, bound to that config's items, selected key, enabled and
 * visible flags. A change of selection reports the config's key and the chosen item's key to the
 * group's view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using PrefabComponent.Model.TitleBar;
using PrefabComponent.ViewModel.TitleBar;

namespace PrefabComponent.UI.TitleBar
{
    /// <summary>
    /// One combo box per Model.ComboxConfigs entry of a ComboxGroupViewModel; choosing an item
    /// goes to HandleItemSelected.
    /// </summary>
    public class ComboxGroup : ItemsControl
    {
        public ComboxGroup()
        {
            // The path resolves against the group's DataContext, a ComboxGroupViewModel.
            SetBinding(ItemsSourceProperty, new Binding("Model.ComboxConfigs"));
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Items show their Text, and SelectedValue is matched against their Key.
            return new ComboBox { Margin = new Thickness(2, 0, 2, 0), DisplayMemberPath = nameof(ComboxItemModel.Text), SelectedValuePath = nameof(ComboxItemModel.Key) };
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // A ComboBox placed directly in the collection is used as its own container.
            return item is ComboBox;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is ComboBox box && item is ComboxConfigModel config)
            {
                // These paths resolve against the config item, which is the container's data
                // context.
                box.SetBinding(ItemsSourceProperty, new Binding(nameof(ComboxConfigModel.Items)));
                // OneWay: a user's choice is not written back to SelectedKey; it reaches the view
                // model only through HandleItemSelected.
                box.SetBinding(ComboBox.SelectedValueProperty, new Binding(nameof(ComboxConfigModel.SelectedKey)) { Mode = BindingMode.OneWay });
                box.SetBinding(IsEnabledProperty, new Binding(nameof(ComboxConfigModel.IsEnabled)));
                box.SetBinding(VisibilityProperty, new Binding(nameof(ComboxConfigModel.IsVisible)) { Converter = new BooleanToVisibilityConverter() });
                // The handler captures this config, so the right config key is reported; it also
                // runs when a change of SelectedKey moves the selection.
                box.SelectionChanged += (s, e) =>
                {
                    // A cleared selection has no item and reports nothing; DataContext here is the
                    // group's, not the combo box's.
                    if (box.SelectedItem is ComboxItemModel chosen)
                    {
                        (DataContext as ComboxGroupViewModel)?.HandleItemSelected(config.Key, chosen.Key);
                    }
                };
            }
        }
    }
}
