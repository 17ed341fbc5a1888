using System.Windows;

namespace Privotec.Table.Core.Rendering.Engine
{
    /// <summary>
    /// Where a cell is about to be drawn.
    /// </summary>
    public class RenderContext
    {
        public RenderContext(Rect availableBounds)
        {
            AvailableBounds = availableBounds;
        }

        public Rect AvailableBounds { get; }
    }
}
