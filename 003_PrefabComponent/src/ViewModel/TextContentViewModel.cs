/*
 * A single styled text item defaulting to normal weight, size 12 and brush key C1.
 */
using System;
using System.Windows;
using Privotec.UI;

namespace PrefabComponent.ViewModel
{
    public class TextContentViewModel
    {
        public String Text { get; set; }
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
        public Double FontSize { get; set; } = 12;

        public String ForegroundBrushKey { get; set; } = BrushKeys.C1;
    }
}
