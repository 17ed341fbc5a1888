using System.Windows;

namespace Privotec.UI
{
    /// <summary>
    /// XAML markup {Key name}: a dynamic reference to the theme resource of that key, so the value
    /// follows theme changes.
    /// </summary>
    public class KeyExtension : DynamicResourceExtension
    {
        public KeyExtension()
        {
        }

        public KeyExtension(string key) : base(key)
        {
        }
    }
}
