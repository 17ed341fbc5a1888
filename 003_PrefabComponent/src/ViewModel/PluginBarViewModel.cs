/*
 * Title bar view models form an inheritance chain: title, then dropdown, then icon, then tag. Each
 * level adds one model plus setters for it. Title and tooltip text go through the current-language
 * lookup before they are stored. The collection setters store the caller's own collection and
 * discard the default empty one, so any later change the caller makes to that collection shows up
 * in the bar. Icon key, visibility and group mode are assigned as given. The mouse handlers and
 * the tag callback are plain properties that the owner assigns.
 */
using PrefabComponent.Base;
using PrefabComponent.Model;
using System.Collections.ObjectModel;
using System.Windows.Input;
using PrefabComponent.UI;
using static Privotec.UI.Theme;

namespace PrefabComponent.ViewModel
{
    public class PluginTitleBarViewModel : BaseViewModel, IMenuBar, IBaseTitleBar
    {
        public PluginMenuModel MenuModel { get; set; } = new PluginMenuModel();
        public PluginBaseBarModel BaseBarModel { get; set; } = new PluginBaseBarModel();
        /// <summary>
        /// With no argument, the menu is put in Group mode.
        /// </summary>
        public void SetGroupMode(PluginMenuModel.GroupMode groupMode = PluginMenuModel.GroupMode.Group)
        {
            MenuModel.Mode = groupMode;
        }
        public void SetMenuList(ObservableCollection<PluginMenuItemModel> pluginMenus)
        {
            MenuModel.MenuList = pluginMenus;
        }
        public void SetTitle(string Title)
        {
            BaseBarModel.PluginName = Languages.GetCurrentLanguageText(Title);
        }
    }


    public class PluginDropdownBarViewModel : PluginTitleBarViewModel, IDropdownBar
    {
        public ObservableCollection<PrefabComponent.Model.PluginDropdownModel> DropdownModel { get; set; } = new ObservableCollection<PrefabComponent.Model.PluginDropdownModel>();

        public void SetDropdownList(ObservableCollection<PluginDropdownModel> pluginDropdowns)
        {
            // The caller's collection itself is kept, not copied, so the caller keeps the ability
            // to change what is shown.
            DropdownModel = pluginDropdowns;
        }
    }

    public class PluginDropdownIconBarViewModel : PluginDropdownBarViewModel, IIconButtonBar
    {
        public PluginIconBarModel IconBarModel { get; set; } = new PluginIconBarModel();
        public MouseButtonEventHandler MouseDown { get; set; }
        public MouseButtonEventHandler MouseUp { get; set; }

        public void HandleButtonClick(PluginIconBarModel pluginIconBar)
        {
        }

        public void SetIconKey(string iconKey)
        {
            IconBarModel.IconGeometryKey = iconKey;
        }

        public void SetToolTips(string tips)
        {
            IconBarModel.IconToolTip = Privotec.UI.Theme.Languages.GetCurrentLanguageText(tips);
        }

        /// <summary>
        /// Only the icon model's IsVisible flag is set, and the tooltip text is left unchanged.
        /// </summary>
        public void ShowTips(bool show)
        {
            IconBarModel.IsVisible = show;
        }


    }

    public class PluginDropdownIconWithTagBarViewModel : PluginDropdownIconBarViewModel
    {
        public ObservableCollection<PluginTagBarModel> TagBarModel { get; set; } = new ObservableCollection<PluginTagBarModel>();
        /// <summary>
        /// The callback is only stored here; nothing in this class calls it.
        /// </summary>
        public PluginTagChecked OnPluginTagChecked { get; set; }

        public void SetTagList(ObservableCollection<PluginTagBarModel> pluginTags)
        {
            TagBarModel = pluginTags;
        }
    }
}
