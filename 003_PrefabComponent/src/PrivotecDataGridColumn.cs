/*
 * Base template column for the grid. Subclasses override the empty header and cell hooks.
 * GetBorder builds a 22-pixel bordered element whose Loaded handler adds hover highlighting and
 * hands check and uncheck functions to the column description. The border's Tag carries its
 * checked flag between those handlers.
 */
using Privotec.UI;
using Privotec.UI.Controls;
using System.Windows;
using System.Windows.Controls;


namespace PrefabComponent
{
    public class PrivotecDataGridColumn : DataGridTemplateColumn
    {
        public IGridBaseFunc BaseFunc;
        public bool IsAscendingSort { get; set; } = true;

        public ColumnCreate ColCreate;

        public PrivotecDataGridColumn()
        {
        }

        public string HeaderKey { get; set; }

        public HorizontalAlignment HeaderHorizontalAlignment { get; set; }

        public string BindName { get; set; }

        /// <summary>
        /// Write-only: the assigned double becomes the column's Width.
        /// </summary>
        public double HeaderWidth
        {
            set => Width = value;
        }

        public string HeaderBackgroundKey { get; set; }

        public virtual void SetHeaderHight(double height)
        {
        }

        public virtual void InitCellTempalte(ColumnCreate columnCreate)
        {
        }

        public virtual void InitHeaderTemplate(ColumnCreate columnCreate, string headerBorderBrush)
        {
        }

        /// <summary>
        /// Must run before any produced border loads, because BorderOnLoaded reads ColCreate.
        /// Calling it again with another description sends later loads to that one.
        /// </summary>
        public FrameworkElementFactory GetBorder(ColumnCreate columnCreate)
        {
            ColCreate = columnCreate;

            var border = new FrameworkElementFactory(typeof(Border));
            border.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(BorderOnLoaded));
            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            border.SetValue(Border.CornerRadiusProperty, new CornerRadius(2));
            border.SetValue(FrameworkElement.HeightProperty, 22.0);
            border.SetValue(FrameworkElement.WidthProperty, 22.0);

            return border;
        }

        private void BorderOnLoaded(object sender, RoutedEventArgs e)
        {
            var border = sender as Border;

            // Every Loaded event clears the checked flag, so a border that loads again starts
            // unhighlighted.
            border.Tag = false;

            border.MouseEnter += (b, c) =>
            {
                (b as Border).SetBorderBrushKey(BrushKeys.L3);
            };

            border.MouseLeave += (b, c) =>
            {
                // A Tag that is not a bool counts as unchecked. A checked border keeps its L3
                // brush after the pointer leaves.
                var borderIsChecked = border.Tag is bool ? (bool)border.Tag : false;

                if (borderIsChecked) return;

                (b as Border).SetBorderBrushKey(BrushKeys.Transparent);
            };

            // These functions are reassigned on every border load, but they act on the border
            // passed in, not on the one that loaded.
            ColCreate.SetBorderCheck = (Border) =>
            {
                Border.Tag = true;
                Border.SetResourceReference(Border.BorderBrushProperty, BrushKeys.L3);
                return true;
            };

            ColCreate.SetBorderUncheck = ((Border) =>
            {
                Border.Tag = false;
                Border.SetResourceReference(Border.BorderBrushProperty, BrushKeys.Transparent);

                return true;
            });
        }
    }
}
