using System.Windows;

namespace PrefabComponent.UI
{
    /// <summary>
    /// A child of a WrapPanel that DragWrapPanelBehavior may move.
    /// </summary>
    public interface IDragMoveAble
    {
        /// <summary>
        /// A copy of the element shown under the pointer while it is dragged.
        /// </summary>
        FrameworkElement DragControl { get; }

        /// <summary>
        /// Whether a press on the element may start a drag now.
        /// </summary>
        bool dragable { get; }
    }
}
