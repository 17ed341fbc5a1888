/*
 * Extends an OxyPlot bar with a theme brush key, an arbitrary Tag and a Replot step that recolours
 * the bar from the theme.
 */
using Privotec.UI;
using OxyPlot;
using OxyPlot.Series;
using PrefabComponent.Interface;
using System;

namespace PrefabComponent.Prefab.Component
{
    public class PrivotecBarItem : BarItem, ISeriesData, IThemeColorChanged
    {
        private String _brushKey;

        /// <summary>
        /// Assigning a key recolours the bar at once through Replot; a null or empty key leaves
        /// Color as it was.
        /// </summary>
        public string BrushKey
        {
            set
            {
                _brushKey = value;
                Replot();
            }
            get
            {
                return _brushKey;
            }
        }
        public PrivotecBarItem() : base()
        {

        }
        public object Tag { get; set; }

        public PrivotecBarItem(double value, int categoryIndex = -1)
            : base(value, categoryIndex)
        {
        }

        /// <summary>
        /// Looks the key up in the theme's brushes and converts the brush to an OxyColor, so a
        /// later call picks up changed theme brushes.
        /// </summary>
        public void Replot()
        {
            if (!String.IsNullOrEmpty(BrushKey))
            {
                Color = Privotec.UI.Theme.Brushes[BrushKey].ToOxyColor();
            }
        }
    }
}
