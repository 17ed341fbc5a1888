using Privotec.UI;
using OxyPlot;
using OxyPlot.Series;
using PrefabComponent.Interface;

namespace PrefabComponent.Prefab.Component
{
    /// <summary>
    /// Histogram bin coloured from a theme brush key.
    /// </summary>
    public class PrivotecHistogramItem : HistogramItem, ISeriesData, IThemeColorChanged
    {
        private string _brushKey;
        /// <summary>
        /// Looked up without an empty check. Replot skips null or empty keys.
        /// </summary>
        public string BrushKey
        {
            set
            {
                _brushKey = value;
                Color = Privotec.UI.Theme.Brushes[_brushKey].ToOxyColor();
            }
            get
            {
                return _brushKey;
            }
        }

        /// <summary>
        /// Neither constructor sets it, so it stays 0 unless assigned.
        /// </summary>
        public double BinWidth { get; set; }

        /// <summary>
        /// Leaves Color as Automatic, so the series picks the colour until a BrushKey is set.
        /// </summary>
        public PrivotecHistogramItem(double rangeStart, double rangeEnd, double area, int count = 1)
             : base(rangeStart, rangeEnd, area, count, OxyColors.Automatic)
        {
        }

        //
        // 摘要:
        //     Initializes a new instance of the PrivotecHistogramItem
        //     class.
        //
        // 参数:
        //   rangeStart:
        //     The range start.
        //
        //   rangeEnd:
        //     The range end.
        //
        //   area:
        //     The area.
        //
        //   count:
        //     The value to store (may be negative).
        //
        //   color:
        //     The color to control the presentation of this bar.
        public PrivotecHistogramItem(double rangeStart, double rangeEnd, double area, int count, OxyColor color)
            : base(rangeStart, rangeEnd, area, count, color)
        {
            RangeStart = rangeStart;
            RangeEnd = rangeEnd;
            Area = area;
            Count = count;
            Color = color;
        }

        public void Replot()
        {
            if(!string.IsNullOrEmpty(_brushKey))
            {
                Color = Privotec.UI.Theme.Brushes[_brushKey].ToOxyColor();
            }
        }
    }
}
