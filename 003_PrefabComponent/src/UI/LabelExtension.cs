/*
 * Lets a Label's Content be read and written as plain text; reading gives an empty string when
 * Content is null.
 */
using System.Windows.Controls;

namespace PrefabComponent.UI
{
    public static class LabelExtension
    {
        public static string GetText(this Label label)
        {
            return label.Content?.ToString() ?? string.Empty;
        }
        public static void SetText(this Label label, string text)
        {
            label.Content = text;
        }
    }
}
