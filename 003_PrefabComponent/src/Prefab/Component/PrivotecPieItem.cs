/*
 * A pie slice that takes its Fill from a theme brush key. The setter looks the key up at once,
 * while Replot repeats the lookup for a non-empty key so the fill can be refreshed after theme
 * brushes change.
 */
using OxyPlot;
using OxyPlot.Series;
using PrefabComponent.Interface;

namespace PrefabComponent.Prefab.Component
{
    public class PrivotecPieItem : PieSlice, ISeriesData, IThemeColorChanged
    {
        private string _brushKey;
        public string BrushKey
        {
            set
            {
                _brushKey = value;
                Fill = Privotec.UI.Theme.Brushes[_brushKey].ToOxyColor();
            }
            get
            {
                return _brushKey;
            }
        }
        public PrivotecPieItem(string label, double value) : base(label, value)
        {

        }

        public void Replot()
        {
            if (!string.IsNullOrEmpty(_brushKey))
            {
                Fill = Privotec.UI.Theme.Brushes[_brushKey].ToOxyColor();
            }
        }
    }
}
