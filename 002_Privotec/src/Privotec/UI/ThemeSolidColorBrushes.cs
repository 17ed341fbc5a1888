using System.Globalization;
using System.Windows.Media;

namespace Privotec.UI
{
    /// <summary>
    /// The theme's solid colour brushes by key, and brushes made from them with an opacity.
    /// </summary>
    public class ThemeSolidColorBrushes : ThemeResourceSet<SolidColorBrush>
    {
        /// <summary>
        /// Makes (once) a brush of the key's colour with the given opacity and returns its key,
        /// which then resolves like any theme key.
        /// </summary>
        public string MakeOpacityBrushKey(string key, double opacity)
        {
            string opacityKey = key + "@" + opacity.ToString(CultureInfo.InvariantCulture);
            if (!Theme.RuntimeResources.Contains(opacityKey) && this[key] is SolidColorBrush brush)
            {
                var opacityBrush = new SolidColorBrush(brush.Color) { Opacity = opacity * brush.Opacity };
                opacityBrush.Freeze();
                Theme.RuntimeResources[opacityKey] = opacityBrush;
            }
            return opacityKey;
        }
    }
}
