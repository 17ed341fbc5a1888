/*
 * Holds one node's drawing inputs for IconNodeRenderer: an image or fallback icon text, formatted
 * name and value text, and the rectangle each piece goes in. A rectangle left as Rect.Empty makes
 * the renderer skip that piece.
 */
using System.Windows;
using System.Windows.Media;
using PrefabComponent.Util;

namespace PrefabComponent.UI
{
    public class IconNodeInfo
    {
        public ImageSource NodeIcon { get; set; }

        public bool IsHasIcon { get; set; }

        /// <summary>
        /// Resets only the four rectangles; the icon and text helpers keep their values, so
        /// afterwards only the background is drawn.
        /// </summary>
        public void Empty()
        {
            ContentRect = Rect.Empty;
            NameRect = Rect.Empty;
            ValueRect = Rect.Empty;
            IconRect = Rect.Empty;
        }

        public TextFormattingHelper FormattedNameText { get; set; } = new TextFormattingHelper();

        public TextFormattingHelper FormattedValueText { get; set; } = new TextFormattingHelper();

        public TextFormattingHelper FormattedIconText { get; set; } = new TextFormattingHelper();

        public Rect ContentRect { get; set; } = Rect.Empty;

        public Rect NameRect { get; set; } = Rect.Empty;

        public Rect ValueRect { get; set; } = Rect.Empty;

        public Rect IconRect { get; set; } = Rect.Empty;
    }
}
