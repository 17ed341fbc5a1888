/*
 * Turns a list of dropdown items into an observable list of display strings, one per item and in
 * the same order; any other value is returned unchanged.
 */
using PrefabComponent.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Data;

namespace PrefabComponent.UI
{
    internal class KeyListToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is IList<DropdownItem> items))
                return value;

            var texts = new ObservableCollection<string>();
            for (int i = 0; i < items.Count; i++)
            {
                // The theme string table is tried first; a null or empty result falls back to the
                // current-language text for the same name.
                var text = Privotec.UI.Theme.Strings[items[i].Name];
                if (!string.IsNullOrEmpty(text))
                    texts.Add(text);
                else
                    texts.Add(Privotec.UI.Theme.Languages.GetCurrentLanguageText(items[i].Name, false, false));
            }
            return texts;
        }

        /// <summary>
        /// One-way only; a two-way binding that writes back fails with NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
