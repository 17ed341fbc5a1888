/*
 * Maps a numeric value to a theme brush key through a table of seven bands, and builds the
 * matching legend entries for display. SetGradientColorType chooses the band table, a unit suffix
 * and a magnitude that scales every band edge. SetColorPalette rebuilds the legend from whichever
 * table is current, so it must run after the type changes. GetBrushKey walks the same table and
 * returns the first band that holds the value. The constructor selects the percentage setup and
 * fills the legend once.
 */
using System.Collections.Generic;
using Privotec.UI;
using PrefabComponent.Model;
using CommunityToolkit.Mvvm.Input;
using System.Windows;
using PrefabComponent.Base;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// One band of the scale: the bounds are in display units and are multiplied by the current
    /// magnitude only when GetBrushKey compares against them.
    /// </summary>
    public class GradientColorInfo
    {
        public double Min { set; get; }
        public double Max { set; get; }
        public double DisplayValue { set; get; }
        public string BrushKey { set; get; }
        /// <summary>
        /// By default a band includes its lower edge and excludes its upper edge; the tables
        /// override this so the zero band is closed and the positive bands include their upper
        /// edge.
        /// </summary>
        public bool IsMinInclusive { get; set; } = true;
        public bool IsMaxInclusive { get; set; } = false;
    }

    /// <summary>
    /// 渐变调色板ViewModel
    /// </summary>
    public class GradientColorPaletteViewModel : BaseViewModel
    {
        /// <summary>
        /// Legend rows bound to the view, refilled in place by SetColorPalette.
        /// </summary>
        public BulkObservableCollection<GradientColorPaletteModel> GradientColorPaletteCollection { get; set; } = new BulkObservableCollection<GradientColorPaletteModel>();

        /// <summary>
        /// Points at one of the two readonly tables rather than a copy, so it always reflects that
        /// table's contents.
        /// </summary>
        List<GradientColorInfo> _currentGradientColorInfos;

        GradientColorType _colorType;
        string _unit;
        /// <summary>
        /// Factor applied to band edges in GetBrushKey, for example 1 for percentages and 100000000
        /// for the other type.
        /// </summary>
        double _magnitude;
        /// <summary>
        /// 区间和颜色对应
        /// </summary>
        readonly List<GradientColorInfo> _percentageColorInfos = new List<GradientColorInfo>()
        {
            new GradientColorInfo(){ Min = double.MinValue,Max = -2.5,DisplayValue = -3,BrushKey = BrushKeys.Green5,IsMinInclusive = true,IsMaxInclusive=false},
            new GradientColorInfo(){ Min = -2.5,Max = -1.5,DisplayValue = -2,BrushKey = BrushKeys.Green4,IsMinInclusive = true,IsMaxInclusive=false},
            new GradientColorInfo(){ Min = -1.5,Max = -0.5,DisplayValue = -1,BrushKey = BrushKeys.Green3,IsMinInclusive = true,IsMaxInclusive=false},
            new GradientColorInfo(){ Min = -0.5,Max = 0.5,DisplayValue = 0,BrushKey = BrushKeys.Gray5,IsMinInclusive = true,IsMaxInclusive=true},
            new GradientColorInfo(){ Min = 0.5,Max = 1.5,DisplayValue = 1,BrushKey = BrushKeys.Red3,IsMinInclusive = false,IsMaxInclusive=true},
            new GradientColorInfo(){ Min = 1.5,Max = 2.5,DisplayValue = 2,BrushKey = BrushKeys.Red4,IsMinInclusive = false,IsMaxInclusive=true},
            new GradientColorInfo(){ Min = 2.5,Max = double.MaxValue,DisplayValue = 3,BrushKey = BrushKeys.Red5,IsMinInclusive = false,IsMaxInclusive=true},
        };


        /// <summary>
        /// Same bands, keys and display values as the percentage table; only the unit and magnitude
        /// differ.
        /// </summary>
        readonly List<GradientColorInfo> _inflowColorInfos = new List<GradientColorInfo>()
        {
            new GradientColorInfo(){ Min = double.MinValue,Max = -2.5,DisplayValue = -3,BrushKey = BrushKeys.Green5,IsMinInclusive = true,IsMaxInclusive=false},
            new GradientColorInfo(){ Min = -2.5,Max = -1.5,DisplayValue = -2,BrushKey = BrushKeys.Green4,IsMinInclusive = true,IsMaxInclusive=false},
            new GradientColorInfo(){ Min = -1.5,Max = -0.5,DisplayValue = -1,BrushKey = BrushKeys.Green3,IsMinInclusive = true,IsMaxInclusive=false},
            new GradientColorInfo(){ Min = -0.5,Max = 0.5,DisplayValue = 0,BrushKey = BrushKeys.Gray5,IsMinInclusive = true,IsMaxInclusive=true},
            new GradientColorInfo(){ Min = 0.5,Max = 1.5,DisplayValue = 1,BrushKey = BrushKeys.Red3,IsMinInclusive = false,IsMaxInclusive=true},
            new GradientColorInfo(){ Min = 1.5,Max = 2.5,DisplayValue = 2,BrushKey = BrushKeys.Red4,IsMinInclusive = false,IsMaxInclusive=true},
            new GradientColorInfo(){ Min = 2.5,Max = double.MaxValue,DisplayValue = 3,BrushKey = BrushKeys.Red5,IsMinInclusive = false,IsMaxInclusive=true},
        };

        public GradientColorPaletteViewModel()
        {
            SetGradientColorType(GradientColorType.Percentage);

            // Fills the legend from the percentage table chosen just above.
            SetColorPalette();
        }

        /// <summary>
        /// Only switches the active table, unit and magnitude; the legend is not rebuilt until
        /// SetColorPalette is called.
        /// </summary>
        public void SetGradientColorType(GradientColorType type)
        {
            switch (type)
            {
                case GradientColorType.Percentage:
                    _currentGradientColorInfos = _percentageColorInfos;
                    _unit = "%";
                    _magnitude = 1;
                    break;
                case GradientColorType.Million:
                    _currentGradientColorInfos = _inflowColorInfos;
                    _unit = "亿";
                    _magnitude = 100000000;
                    break;
            }
            // Any type not matched above keeps the previous table, unit and magnitude, but the
            // type is still recorded.
            _colorType = type;
        }

        /// <summary>
        /// Produces one legend row per band in table order, so the legend runs from the most
        /// negative band to the most positive.
        /// </summary>
        public void SetColorPalette()
        {
            GradientColorPaletteCollection.Clear();
             
            foreach (GradientColorInfo item in _currentGradientColorInfos)
            {
                string text;
                // Only positive values get an explicit plus sign; zero prints as "0%" and
                // negatives carry their own minus, for example "-3%".
                if (item.DisplayValue > 0)
                {
                    text = $"+{item.DisplayValue}{_unit}"; 
                }
                else
                {
                    text = $"{item.DisplayValue}{_unit}"; 
                }
                // Looks up the brush in the theme by the band's key; a key absent from the theme
                // is not handled here.
                var brush = Theme.Brushes[item.BrushKey];
                GradientColorPaletteCollection.Add(new GradientColorPaletteModel() { Context = text, BackgroundColor = brush });
            }
        } 

        /// <summary>
        /// 获取value对应颜色的brush的key
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns> 
        public string GetBrushKey(double value)
        {
            // Checks bands in order and returns the first match; for percentages 0.5 hits the
            // closed zero band (Gray5), 1.5 falls in the band from 0.5 exclusive to 1.5 inclusive
            // (Red3), and -2.5 fails the first band's exclusive upper edge and lands in Green4.
            foreach (var item in _currentGradientColorInfos)
            {
                // With magnitude 100000000, double.MinValue and double.MaxValue scale to
                // infinities, so the two outer bands remain open-ended.
                bool resultMin = item.IsMinInclusive ? value >= (item.Min * _magnitude) : value > (item.Min * _magnitude);
                bool resultMax = item.IsMaxInclusive ? value <= (item.Max * _magnitude) : value < (item.Max * _magnitude);
                if (resultMin && resultMax)
                {
                    return item.BrushKey;
                }
            }
            // Only reached when no band matches, such as for NaN, which fails every comparison.
            return BrushKeys.Transparent;
        }
    }
}
