/*
 * Builds a five-column grid in which each column holds a content control bound by index to one
 * entry of ComponentSlots on the DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace PrefabComponent.UI.TitleBar
{
    /// <summary>
    /// Title bar of five slots, left to right, each showing ComponentSlots[i] of a
    /// FlexibleTitleBarViewModel with its alignment and visibility.
    /// </summary>
    public class FlexibleTitleBar : Grid
    {
        public FlexibleTitleBar()
        {
            for (var i = 0; i < 5; i++)
            {
                // The middle column takes the remaining width; the others size to their content.
                ColumnDefinitions.Add(new ColumnDefinition { Width = i == 2 ? new GridLength(1, GridUnitType.Star) : GridLength.Auto });
                var slot = new ContentControl { VerticalAlignment = VerticalAlignment.Center };
                var path = $"ComponentSlots[{i}].";
                slot.SetBinding(ContentControl.ContentProperty, new Binding(path + "ComponentInstance"));
                slot.SetBinding(HorizontalAlignmentProperty, new Binding(path + "HorizontalAlignment"));
                // Collapsed when the path does not resolve, such as with fewer than five slots or
                // no DataContext.
                slot.SetBinding(VisibilityProperty, new Binding(path + "IsVisible") { Converter = new BooleanToVisibilityConverter(), FallbackValue = Visibility.Collapsed });
                SetColumn(slot, i);
                Children.Add(slot);
            }
        }
    }
}
