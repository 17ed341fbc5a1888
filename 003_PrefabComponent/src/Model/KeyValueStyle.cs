/*
 * Display options for a key/value pair, kept as plain properties that raise no change
 * notifications.
 */
using PrefabComponent.UI;
using System.Windows.Controls;

namespace PrefabComponent.Model
{
    public class KeyValueStyle
    {
        public bool AutoHideKeyText { get; set; }
        public bool AutoHideValueText { get; set; }
        public bool AutoAdjustKeyText { get; set; }
        public bool AutoAdjustValueText { get; set; }

        public bool ReverseOrderInVertical { get; set; }

        /// <summary>
        /// Vertical unless set; ValueFormatter likewise starts empty, not null.
        /// </summary>
        public Orientation Orientation { get; set; } = Orientation.Vertical;

        public TextBlockOutputScheme KeyOutputScheme { get; set; }

        public TextBlockOutputScheme ValueOutputScheme { get; set; }
        public string ValueFormatter { get; set; } = string.Empty;
    }
}
