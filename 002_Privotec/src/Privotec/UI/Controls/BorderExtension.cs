using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// Binds a border's brushes to theme resource keys.
    /// </summary>
    public static class BorderExtension
    {
        public static void SetBackgroundKey(this Border border, string key)
        {
            border.SetResourceReference(Border.BackgroundProperty, key);
        }

        public static void SetBorderBrushKey(this Border border, string key)
        {
            border.SetResourceReference(Border.BorderBrushProperty, key);
        }
    }
}
