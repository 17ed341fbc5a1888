/*
 * Plain holders for tracker content: a text with a foreground brush key, and a row that pairs key
 * and value items with an optional element and a brush.
 */
using Privotec.UI;

namespace PrefabComponent.Prefab.Component
{
    public class TrackerDataItem
    {
        public string ForegroundKey { set; get; } = BrushKeys.C1;
        public string Text { set; get; }
    }

    public class TrackerDataSource
    {
        /// <summary>
        /// Resolved once, when the instance is created.
        /// </summary>
        public System.Windows.Media.Brush ForegroundColor { get; set; } = Privotec.UI.Theme.Brushes[BrushKeys.C1];
        public System.Windows.UIElement Element { set; get; }
        public TrackerDataItem Key { set; get; }
        public TrackerDataItem Value { set; get; }
    }
}
