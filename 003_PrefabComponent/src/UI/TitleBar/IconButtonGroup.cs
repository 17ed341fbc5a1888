/*
 * Turns each ButtonItemModel in Model.Items of the DataContext into a Button in a horizontal row.
 * Each button's text, tooltip, enabled and visible state are bound to its model. A click calls the
 * virtual OnButtonClick with the model captured when the button was prepared. Derived groups
 * override that method to act before the view model handles the click, as TabButtonGroup does.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using PrefabComponent.Model.TitleBar;
using PrefabComponent.ViewModel.TitleBar;

namespace PrefabComponent.UI.TitleBar
{
    /// <summary>
    /// Row of title-bar buttons over Model.Items of an IconButtonGroupViewModel; a click goes to
    /// HandleButtonClick.
    /// </summary>
    public class IconButtonGroup : ItemsControl
    {
        public IconButtonGroup()
        {
            // Resolves against the group's DataContext, an IconButtonGroupViewModel.
            SetBinding(ItemsSourceProperty, new Binding("Model.Items"));
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            ItemsPanel = new ItemsPanelTemplate(panel);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Each generated button gets a small left and right margin.
            return new Button { Margin = new Thickness(2, 0, 2, 0) };
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // A Button placed directly in Items is shown as it is and gets none of the bindings
            // below.
            return item is Button;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is Button button && item is ButtonItemModel model)
            {
                // These paths resolve against the button model, which is the container's data
                // context.
                button.SetBinding(ContentControl.ContentProperty, new Binding(nameof(ButtonItemModel.Text)));
                button.SetBinding(ToolTipProperty, new Binding(nameof(ButtonItemModel.Tooltip)));
                button.SetBinding(IsEnabledProperty, new Binding(nameof(ButtonItemModel.IsEnabled)));
                button.SetBinding(VisibilityProperty, new Binding(nameof(ButtonItemModel.IsVisible)) { Converter = new BooleanToVisibilityConverter() });
                // The model is captured here, so the click passes the item the button was made
                // for.
                button.Click += (s, e) => OnButtonClick(model);
            }
        }

        /// <summary>
        /// Passes the click to the view model.
        /// </summary>
        protected virtual void OnButtonClick(ButtonItemModel model)
        {
            (DataContext as IconButtonGroupViewModel)?.HandleButtonClick(model);
        }
    }
}
