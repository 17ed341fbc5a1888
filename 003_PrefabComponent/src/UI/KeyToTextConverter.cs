/*
 * Maps a key to its display text, trying the theme string table and then the current-language
 * text; a null or empty key returns the original value.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PrefabComponent.UI
{
    internal class KeyToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var key = value?.ToString();
            if (string.IsNullOrEmpty(key))
                return value;

            var text = Privotec.UI.Theme.Strings[key];
            if (!string.IsNullOrEmpty(text))
                return text;

            return Privotec.UI.Theme.Languages.GetCurrentLanguageText(key, false, false);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
