/*
 * Holds a key/value pair and its display style for binding. SetData builds a fresh KeyValueModel,
 * so bindings get a change notification for KeyValueData as a whole. The formatter is written into
 * the existing style object instead. OnKeyMouseDown and Tag are plain properties for the owner to
 * fill; nothing here invokes the callback.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI;
using static Privotec.UI.Theme;
using PrefabComponent.Base;
using PrefabComponent.Model;
using PrefabComponent.UI;
using System;

namespace PrefabComponent.ViewModel
{
    public partial class KeyValueViewModel : BaseViewModel
    {
        public Action<KeyValueViewModel> OnKeyMouseDown { get; set; }

        [ObservableProperty]
        private KeyValueModel keyValueData = new KeyValueModel();

        [ObservableProperty]
        private KeyValueStyle keyValueStyle = new KeyValueStyle();
        public string Tag { get; set; }

        /// <summary>
        /// Omitting valueFormatter stores an empty formatter, which overwrites any formatter set
        /// before.
        /// </summary>
        public void SetData(string key, string value,string valueFormatter="")
        {
            KeyValueStyle.ValueFormatter = valueFormatter;
            KeyValueData = new KeyValueModel()
            { 
                Key = key, 
                Value = value
            };
        }

        /// <summary>
        /// Every style setting is written on each call, so arguments left out reset their settings
        /// to DimText or false rather than keeping earlier values.
        /// </summary>
        public void SetDisplayScheme(TextBlockOutputScheme keyOutputScheme = TextBlockOutputScheme.DimText,
               TextBlockOutputScheme valueOutputScheme = TextBlockOutputScheme.DimText,
               bool reverseOrderInVertical = false,
               bool autoAdjustKeyText = false,
               bool autoAdjustValueText = false,
               bool autoHideKeyText = false,
               bool autoHideValueText = false)
        {
            KeyValueStyle.ReverseOrderInVertical = reverseOrderInVertical;
            KeyValueStyle.KeyOutputScheme = keyOutputScheme;
            KeyValueStyle.ValueOutputScheme = valueOutputScheme;
            KeyValueStyle.AutoHideKeyText = autoHideKeyText;
            KeyValueStyle.AutoHideValueText = autoHideValueText;
            KeyValueStyle.AutoAdjustKeyText = autoAdjustKeyText;
            KeyValueStyle.AutoAdjustValueText = autoAdjustValueText;
        }
    }
}
