using System;
using System.Windows;
using System.Windows.Media;
using Privotec.UI;

namespace PrefabComponent.Util
{
    /// <summary>
    /// Holds the formatted text of one label drawn in a box, with its font size and brush, and
    /// keeps the last text it laid out.
    /// </summary>
    public class TextFormattingHelper
    {
        private FormattedText _formattedText;

        public double FontSize { get; set; } = 12;

        public Brush Foreground { get; set; } = Brushes.Black;

        public double MaxTextWidth { get; set; }

        public double MaxTextHeight { get; set; }

        /// <summary>
        /// The text last laid out; null before the first layout.
        /// </summary>
        public FormattedText GetFormattedText()
        {
            return _formattedText;
        }

        /// <summary>
        /// Lays out the text in a box of the given size. With shrinkToFit the font shrinks below
        /// FontSize until the text fits the box on one line; otherwise the text keeps FontSize and
        /// is cut with an ellipsis at the box edges.
        /// </summary>
        public FormattedText GetFormattedText(string text, double maxTextWidth, double maxTextHeight, bool shrinkToFit)
        {
            MaxTextWidth = Math.Max(0, maxTextWidth);
            MaxTextHeight = Math.Max(0, maxTextHeight);
            var formatted = Theme.Fonts.MakeFormattedText(text, Foreground, FontSize);
            if (shrinkToFit && formatted.Width > 0 && formatted.Height > 0)
            {
                var scale = Math.Min(1, Math.Min(MaxTextWidth / formatted.Width, MaxTextHeight / formatted.Height));
                if (scale < 1)
                {
                    formatted = Theme.Fonts.MakeFormattedText(text, Foreground, Math.Max(1, FontSize * scale));
                }
            }
            else if (MaxTextWidth > 0 && MaxTextHeight > 0)
            {
                formatted.MaxTextWidth = MaxTextWidth;
                formatted.MaxTextHeight = MaxTextHeight;
                formatted.Trimming = TextTrimming.CharacterEllipsis;
            }
            _formattedText = formatted;
            return formatted;
        }
    }
}
