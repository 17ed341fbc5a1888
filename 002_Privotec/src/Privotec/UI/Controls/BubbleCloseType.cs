using System;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// When a tip closes by itself; the flags combine.
    /// </summary>
    [Flags]
    public enum BubbleCloseType
    {
        /// <summary>When the target is hidden.</summary>
        WithTargetVisible = 1,
        /// <summary>When the user clicks outside the tip.</summary>
        WithLostFocus = 2,
        /// <summary>When the target leaves the visual tree.</summary>
        WithTargetInVisibleTree = 4,
        Total = WithTargetVisible | WithLostFocus | WithTargetInVisibleTree
    }
}
