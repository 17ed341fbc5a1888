/*
 * Applies the shared font weight, normal font size and C2 foreground keys to any WPF control.
 */
using System.Windows.Controls;
using Privotec.UI;
using Privotec.UI.Controls;

namespace UIPrefabApp
{
    public static class WidgetExtension
    {
        public static void SetDefaultFontConfig(this Control element)
        {
            // A resource reference, so the weight updates when the resource changes.
            element.SetResourceReference(Control.FontWeightProperty, Privotec.UI.FontKeys.FontWeight);
            element.SetFontSizeKey(Privotec.UI.FontKeys.Normal);
            element.SetForegroundKey(Privotec.UI.BrushKeys.C2);
        }
    }
}
