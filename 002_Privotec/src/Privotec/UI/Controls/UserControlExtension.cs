using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// Binds a user control's background to a theme resource key.
    /// </summary>
    public static class UserControlExtension
    {
        public static void SetBackgroundKey(this UserControl control, string key)
        {
            control.SetResourceReference(Control.BackgroundProperty, key);
        }
    }
}
