using System.Windows;
using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// Short forms to lay out a grid in code.
    /// </summary>
    public static class GridExtension
    {
        /// <summary>
        /// Adds the given number of star-sized rows.
        /// </summary>
        public static void AddRows(this Grid grid, int count)
        {
            for (int i = 0; i < count; i++)
            {
                grid.RowDefinitions.Add(new RowDefinition());
            }
        }

        /// <summary>
        /// Adds the given number of star-sized columns.
        /// </summary>
        public static void AddColumns(this Grid grid, int count)
        {
            for (int i = 0; i < count; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition());
            }
        }

        /// <summary>
        /// Adds an element at a cell; the column comes first, then the row.
        /// </summary>
        public static void AddElement(this Grid grid, UIElement element, int column, int row, int columnSpan = 1, int rowSpan = 1)
        {
            Grid.SetColumn(element, column);
            Grid.SetRow(element, row);
            Grid.SetColumnSpan(element, columnSpan);
            Grid.SetRowSpan(element, rowSpan);
            grid.Children.Add(element);
        }
    }
}
