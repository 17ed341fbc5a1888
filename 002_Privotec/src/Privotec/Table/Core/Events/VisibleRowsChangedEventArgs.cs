using System;

namespace Privotec.Table.Core.Events
{
    /// <summary>
    /// Raised when the rows on screen change (scroll, resize, reset).
    /// </summary>
    public class VisibleRowsChangedEventArgs : EventArgs
    {
        public VisibleRowsChangedEventArgs(int firstVisibleRowIndex, int visibleRowCount)
        {
            FirstVisibleRowIndex = firstVisibleRowIndex;
            VisibleRowCount = visibleRowCount;
        }

        public int FirstVisibleRowIndex { get; }

        public int VisibleRowCount { get; }
    }
}
