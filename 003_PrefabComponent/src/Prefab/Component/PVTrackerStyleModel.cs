/*
 * Holds a chart tracker's look: line visibilities, dash pattern, stroke brush key, and a
 * background brush key and opacity from which an opacity brush key is built. OpacityBrush caches
 * what MakeOpacityBrushKey returns for the current key and opacity. The cache is filled on first
 * read and rebuilt when BackgroundBrushKey gets a different value.
 */
using System.Windows.Controls;
using System.Windows;
using Privotec.UI;
using System.Windows.Media;

namespace PrefabComponent.Prefab.Component
{
    public class PVTrackerStyleModel
    {
        private string _backgroundBrushKey = BrushKeys.F3;
        private string _opacityBrush;
        private double _backgroundOpacity = OpacityKeys.Opacity7;

        public Visibility HorizontalLineVisibility { set; get; }
        public Visibility VerticalLineVisibility { set; get; }
        
        /// <summary>
        /// A dash array of 1 on and 0 off, which WPF draws as a solid line.
        /// </summary>
        public DoubleCollection LineDashArray { set; get; } = DoubleCollection.Parse("1,0");

        public string LineStrokeKey { set; get; } = BrushKeys.C2;

        public string BackgroundBrushKey
        {
            set
            {
                if (value != _backgroundBrushKey)
                {
                    _backgroundBrushKey = value;
                    _opacityBrush = Privotec.UI.Theme.SolidColorBrushes.MakeOpacityBrushKey(BackgroundBrushKey, BackgroundOpacity);
                }
            }
            get
            {
                return _backgroundBrushKey;
            }
        }

        public double BackgroundOpacity
        {
            get
            {
                return _backgroundOpacity;
            }
            set
            {
                if (!object.Equals(_backgroundOpacity, value))
                {
                    _backgroundOpacity = value;
                }
            }
        }

        public string OpacityBrush
        {
            get
            {
                // An empty cache is filled from the current background key and opacity.
                if(string.IsNullOrEmpty(_opacityBrush))
                {
                    _opacityBrush = Privotec.UI.Theme.SolidColorBrushes.MakeOpacityBrushKey(BackgroundBrushKey, BackgroundOpacity);
                }
                return _opacityBrush;
            }
        }
    }
}
