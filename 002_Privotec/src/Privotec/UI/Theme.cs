using System.Windows;
using System.Windows.Media;

namespace Privotec.UI
{
    /// <summary>
    /// Entry to the theme resources: brushes, strings, drawings and fonts by key, and the current
    /// language. A key resolves to the resource of that key in the application resources, which
    /// hold the theme dictionary once it is loaded.
    /// </summary>
    public static class Theme
    {
        /// <summary>
        /// Resources made at run time (such as opacity brushes); searched after the application.
        /// </summary>
        internal static readonly ResourceDictionary RuntimeResources = new ResourceDictionary();

        public static ThemeResourceSet<Brush> Brushes { get; } = new ThemeResourceSet<Brush>();

        public static ThemeSolidColorBrushes SolidColorBrushes { get; } = new ThemeSolidColorBrushes();

        public static ThemeResourceSet<string> Strings { get; } = new ThemeResourceSet<string>();

        public static ThemeDrawings Drawings { get; } = new ThemeDrawings();

        public static ThemeFonts Fonts { get; } = new ThemeFonts();

        public static ThemeLanguages Languages { get; } = new ThemeLanguages();

        /// <summary>
        /// The font family that text of the theme uses.
        /// </summary>
        public static FontFamily DefaultFontFamily
        {
            get { return Fonts.DefaultFontFamily; }
        }

        /// <summary>
        /// Finds the resource of a key in the application resources, then in the run-time
        /// resources; null when neither has it.
        /// </summary>
        public static object FindResource(string key)
        {
            if (key == null)
            {
                return null;
            }
            object value = Application.Current?.TryFindResource(key);
            if (value == null && RuntimeResources.Contains(key))
            {
                value = RuntimeResources[key];
            }
            return value;
        }
    }
}
