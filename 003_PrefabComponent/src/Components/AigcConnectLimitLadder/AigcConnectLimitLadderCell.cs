/*
 * Draws one ladder cell by passing the item in its DataContext to one
 * AigcConnectLimitLadderCellSeries child. The cell repaints whenever that item changes.
 */
using System.Windows;
using System.Windows.Media;
using Privotec.UI;

namespace PrefabComponent.Components.AigcConnectLimitLadder
{
    /// <summary>
    /// Hosts one ladder cell: paints its item (the DataContext) with AigcConnectLimitLadderCellSeries.
    /// </summary>
    public class AigcConnectLimitLadderCell : FrameworkElement
    {
        private readonly AigcConnectLimitLadderCellSeries _series = new AigcConnectLimitLadderCellSeries();

        public AigcConnectLimitLadderCell()
        {
            // The series is the cell's only visual child. Adding it here, and returning it for a
            // count of 1 below, lets WPF show what it plots.
            AddVisualChild(_series);
            // A new item changes what OnRender paints, so the cell asks to be drawn again.
            DataContextChanged += (sender, e) => InvalidateVisual();
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index)
        {
            return _series;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (DataContext is AigcConnectLimitLadderItem item)
            {
                // Plots over the whole render size. Any other DataContext, null included, draws
                // nothing.
                _series.DoPlot(item.Name, BrushKeys.SecurityName, item.Security, new Rect(RenderSize));
            }
        }
    }
}
