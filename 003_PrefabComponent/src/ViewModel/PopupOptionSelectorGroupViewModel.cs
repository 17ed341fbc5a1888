/*
 * Holds the observable list of option buttons for a popup selector group, plus layout settings:
 * horizontal arrangement (default true) and spacing (default 8). AddButton builds each button with
 * localized text and its linked selector view model, appends it to the list and returns it.
 * RemoveButton and Clear shrink the same list.
 */
using PrefabComponent.Base;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.UI;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// 弹出式选项选择组件的ViewModel
    /// </summary>
    public partial class PopupOptionSelectorGroupViewModel : BaseViewModel
    {
        /// <summary>
        /// 按钮集合
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<PopupOptionSelectorButtonViewModel> buttons=new ();
        
        /// <summary>
        /// 是否水平排列
        /// </summary>
        [ObservableProperty]
        private bool isHorizontal = true;
        
        /// <summary>
        /// 按钮间距
        /// </summary>
        [ObservableProperty]
        private double spacing = 8;

        public PopupOptionSelectorButtonViewModel AddButton(string buttonText,PopupOptionSelectorViewModel selectorViewModel,bool isResourceKey=true)
        {
            // When isResourceKey is true, buttonText is first looked up in Theme.Strings and the
            // result becomes the key. When it is false, buttonText is used as the key directly.
            var key=isResourceKey? Theme.Strings[buttonText]:buttonText;
            var button = new PopupOptionSelectorButtonViewModel
            {
                ButtonText = Theme.Languages.GetCurrentLanguageText(key, false, false),
                SelectorViewModel=selectorViewModel
            };
            // Adding to the observable collection raises a change notification, so bound views
            // show the new button.
            Buttons.Add(button);
            return button;
        }
        /// <summary>
        /// 移除按钮
        /// </summary>
        /// <param name="button">要移除的按钮</param>
        public void RemoveButton(PopupOptionSelectorButtonViewModel button)
        {
            // Removing a button that is not in the list leaves the list unchanged.
            Buttons.Remove(button);
        }
        
        /// <summary>
        /// 清空所有按钮
        /// </summary>
        public void Clear()
        {
            Buttons.Clear();
        }
    }
}
