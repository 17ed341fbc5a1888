/*
 * Holds one tag's key, value and presentation for binding. SetTagsInfo passes the key and value
 * through the current-language text lookup before storing them. The four action properties are
 * left for the owner to assign and are not invoked here.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI;
using static Privotec.UI.Theme;
using PrefabComponent.Base;
using PrefabComponent.Model;
using System;
using System.Windows.Input;

namespace PrefabComponent.ViewModel
{
    public partial class MultiTagsViewModel : BaseViewModel
    {
        [ObservableProperty]
        private MultiTagsModel multiTagsModel = new MultiTagsModel();
        public Action<string> KeyClickedAction { get; set; }
        public Action<string> KeyDoubleClickedAction { get; set; }
        public Action<object, string> KeyMouseEnterAction { get; set; }
        public Action<object, string> KeyMouseLeaveAction { get; set; }

        public  void SetTagsInfo(string key, string value,string extension,string  keyForegroundKey = "",double fontSize = 12)
        {
            MultiTagsModel.Key = Languages.GetCurrentLanguageText(key);
            MultiTagsModel.Value = Languages.GetCurrentLanguageText(value);
            
            // A null or empty brush key falls back to BrushKeys.SecurityName.
            MultiTagsModel.KeyForegroundKey = string.IsNullOrEmpty(keyForegroundKey) ? BrushKeys.SecurityName : keyForegroundKey;
            MultiTagsModel.FontSize = fontSize;
            // The extension is stored as given, without translation. Writing through the backing
            // field reaches the same model instance as the property does.
            multiTagsModel.Extension = extension;
        }
    }
    
}
