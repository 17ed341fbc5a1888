using System.Windows.Controls;

namespace Privotec.UI.Controls
{
    /// <summary>
    /// Binds a text block's text and look to theme resource keys.
    /// </summary>
    public static class TextBlockExtension
    {
        public static void SetForegroundKey(this TextBlock textBlock, string key)
        {
            textBlock.SetResourceReference(TextBlock.ForegroundProperty, key);
        }

        public static void SetBackgroundKey(this TextBlock textBlock, string key)
        {
            textBlock.SetResourceReference(TextBlock.BackgroundProperty, key);
        }

        public static void SetFontSizeKey(this TextBlock textBlock, string key)
        {
            textBlock.SetResourceReference(TextBlock.FontSizeProperty, key);
        }

        /// <summary>
        /// The text is the string resource of the key.
        /// </summary>
        public static void SetTextKey(this TextBlock textBlock, string key)
        {
            textBlock.SetResourceReference(TextBlock.TextProperty, key);
        }
    }
}
