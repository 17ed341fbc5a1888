using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// Binds a panel's background to a theme resource key.
    /// </summary>
    public static class PanelExtension
    {
        public static void SetBackgroundKey(this Panel panel, string key)
        {
            panel.SetResourceReference(Panel.BackgroundProperty, key);
        }
    }
}
