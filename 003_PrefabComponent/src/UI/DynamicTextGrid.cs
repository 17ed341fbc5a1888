/*
 * Lays its children out as two equal star-sized columns when horizontal, or two equal star-sized
 * rows when vertical. In vertical mode the rows can be filled in reverse child order. The layout
 * is rebuilt whenever either property changes and whenever a visual child is added or removed.
 */
using System.Windows;
using System.Windows.Controls;

namespace PrefabComponent.UI
{
    /// <summary>
    /// DynamicTextGrid
    /// </summary>
    public class DynamicTextGrid : Grid
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            "Orientation", typeof(Orientation), typeof(DynamicTextGrid), new PropertyMetadata(Orientation.Horizontal, OnOrientationChanged));
        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        /// <summary>
        /// Shares OnOrientationChanged with Orientation, so flipping the reverse flag also clears
        /// the definitions and re-places every child.
        /// </summary>
        public static readonly DependencyProperty ReverseOrderInVerticalProperty = DependencyProperty.Register(
            "ReverseOrderInVertical", typeof(bool), typeof(DynamicTextGrid), new PropertyMetadata(false, OnOrientationChanged));
        public bool ReverseOrderInVertical
        {
            get => (bool)GetValue(ReverseOrderInVerticalProperty);
            set => SetValue(ReverseOrderInVerticalProperty, value);
        }

        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DynamicTextGrid)?.UpdateLayoutDefinition();
        }

        public DynamicTextGrid ()
        {
            // Runs before any children exist, so only the definitions apply here; children added
            // later are placed when they join the visual children.
            UpdateLayoutDefinition();
        }

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
            // Runs after the base call so Children already includes the added element or no longer
            // includes the removed one.
            UpdateLayoutDefinition();
        }

        /// <summary> 更新布局定义 </summary>
        private void UpdateLayoutDefinition()
        {
            // Clearing first keeps the definition count at exactly two after every rebuild,
            // instead of adding two more each time.
            ColumnDefinitions.Clear();
            RowDefinitions.Clear();

            if (Orientation == Orientation.Horizontal)
            {
                ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                // Child i goes to column i, so a third child gets column 2; WPF places an index
                // beyond the last definition in the last column, where it shares space with child
                // 1.
                for (int i = 0; i < Children.Count; i++)
                {
                    SetColumn(Children[i], i);
                    SetRow(Children[i], 0);
                }
            }
            else
            {
                RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
                for (int i = 0, rowCount = Children.Count; i < rowCount; i++)
                {
                    // With two children and reversing on, i = 0 gives index 1 and i = 1 gives
                    // index 0, so the second child takes the top row.
                    var index = ReverseOrderInVertical ? rowCount - 1 - i : i;
                    SetRow(Children[index], i);
                    SetColumn(Children[index], 0);
                }
            }
        }
    }
}
