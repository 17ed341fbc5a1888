using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// Binds a control's look to theme resource keys, so it follows theme changes.
    /// </summary>
    public static class ControlExtension
    {
        public static void SetForegroundKey(this Control control, string key)
        {
            control.SetResourceReference(Control.ForegroundProperty, key);
        }

        public static void SetFontSizeKey(this Control control, string key)
        {
            control.SetResourceReference(Control.FontSizeProperty, key);
        }
    }
}
