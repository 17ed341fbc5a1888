/*
 * Key, value, tag list, foreground key and font size, each raising change notifications through
 * generated properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using System.Collections.Generic;

namespace PrefabComponent.Model
{
    public partial class MultiTagsModel : BaseViewModel
    {
        [ObservableProperty]
        private string key;

        [ObservableProperty]
        private string value;

        [ObservableProperty]
        private List<string> tags;
        [ObservableProperty]
        private string keyForegroundKey;

        [ObservableProperty]
        private double fontSize;

        /// <summary>
        /// Plain public field, so changes to it raise no notification.
        /// </summary>
        public string Extension;
    }
}
