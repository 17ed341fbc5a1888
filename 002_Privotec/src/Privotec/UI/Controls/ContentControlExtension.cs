using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// Binds a content control's content to the theme (string) resource of a key.
    /// </summary>
    public static class ContentControlExtension
    {
        public static void SetContentKey(this ContentControl control, string key)
        {
            control.SetResourceReference(ContentControl.ContentProperty, key);
        }
    }
}
