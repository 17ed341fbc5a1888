using System;
using System.Collections.Generic;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Model.TitleBar;
using static Privotec.UI.Theme;

namespace PrefabComponent.ViewModel.TitleBar
{
    /// <summary>
    /// Combo boxes of a title bar, one per key; choosing an item raises ComboxItemSelected(key, item key).
    /// </summary>
    public partial class ComboxGroupViewModel : BaseViewModel
    {
        [ObservableProperty]
        private ComboxGroupModel model = new();

        /// <summary>
        /// Raised with the combo box key and the key of the chosen item.
        /// </summary>
        public event Action<string, string> ComboxItemSelected;

        /// <summary>
        /// Adds an item to the combo box of this key (created on first use). With isLanguageKey
        /// the item is a string key and shows its text; isSelected selects it.
        /// </summary>
        public void AddComboxItem(string key, string item, bool isLanguageKey = false, bool isSelected = false)
        {
            var config = Model.ComboxConfigs.FirstOrDefault(c => c.Key == key);
            if (config == null)
            {
                config = new ComboxConfigModel { Key = key };
                Model.ComboxConfigs.Add(config);
            }
            config.Items.Add(new ComboxItemModel { Key = item, Text = isLanguageKey ? Strings[item] ?? item : item });
            if (isSelected)
            {
                config.SelectedKey = item;
            }
        }

        /// <summary>
        /// Adds the items to the combo box of this key.
        /// </summary>
        public void AddComboxItems(string key, IEnumerable<string> items, bool isLanguageKey = false)
        {
            foreach (var item in items ?? Enumerable.Empty<string>())
            {
                AddComboxItem(key, item, isLanguageKey);
            }
        }

        /// <summary>
        /// Selects the item of this key in the combo box of that key, without raising the event.
        /// </summary>
        public void SetComboxSelected(string key, string item)
        {
            var config = Model.ComboxConfigs.FirstOrDefault(c => c.Key == key);
            if (config != null && config.Items.Any(i => i.Key == item))
            {
                config.SelectedKey = item;
            }
        }

        /// <summary>
        /// Called by the view when the user chooses an item.
        /// </summary>
        public void HandleItemSelected(string key, string item)
        {
            var config = Model.ComboxConfigs.FirstOrDefault(c => c.Key == key);
            if (config == null || config.SelectedKey == item)
            {
                return;
            }
            config.SelectedKey = item;
            ComboxItemSelected?.Invoke(key, item);
        }
    }
}
