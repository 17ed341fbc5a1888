using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace Privotec.UI
{
    /// <summary>
    /// The theme's font sizes by key (FontKeys), its font family, and formatted text made with them.
    /// </summary>
    public class ThemeFonts
    {
        private FontFamily _fontFamily;

        /// <summary>
        /// The size of a font key; a missing key gives the system message font size.
        /// </summary>
        public double this[string key]
        {
            get
            {
                object value = Theme.FindResource(key);
                return value is double size ? size : SystemFonts.MessageFontSize;
            }
        }

        public double Smallest
        {
            get { return this[FontKeys.Smallest]; }
        }

        /// <summary>
        /// The family set by SetFontFamily, else the system message font family.
        /// </summary>
        public FontFamily DefaultFontFamily
        {
            get { return _fontFamily ?? SystemFonts.MessageFontFamily; }
        }

        public void SetFontFamily(FontFamily fontFamily)
        {
            _fontFamily = fontFamily;
        }

        public FormattedText MakeFormattedText(string text, Brush foreground, double fontSize)
        {
            return new FormattedText(text ?? string.Empty, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface(DefaultFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal),
                fontSize, foreground, 1.0);
        }

        /// <summary>
        /// Underlines the whole text.
        /// </summary>
        public void SetTextDecorations(FormattedText text)
        {
            text.SetTextDecorations(TextDecorations.Underline);
        }
    }
}
