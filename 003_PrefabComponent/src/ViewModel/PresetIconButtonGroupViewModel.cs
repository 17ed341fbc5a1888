using System.Windows.Controls;
using PrefabComponent.Model.TitleBar;
using PrefabComponent.Plugin.Interface;
using PrefabComponent.ViewModel.TitleBar;
using Privotec.UI;

namespace PrefabComponent.ViewModel
{
    /// <summary>
    /// Button group with the preset title-bar buttons: tips and settings. The settings button opens
    /// the plug-in frame's context menu.
    /// </summary>
    public class PresetIconButtonGroupViewModel : IconButtonGroupViewModel
    {
        public const string TipsKey = "PresetTips";
        public const string SettingsKey = "PresetSettings";

        /// <summary>
        /// Called with the clicked preset button.
        /// </summary>
        public delegate void PresetBtnEventHandler(ButtonItemModel button);

        private readonly IFrameMenuCreator _systemMenu;
        private PresetBtnEventHandler _tipsCallback;
        private PresetBtnEventHandler _settingsCallback;
        private bool _autoOpenPopup;

        public PresetIconButtonGroupViewModel(IFrameMenuCreator systemMenu)
        {
            _systemMenu = systemMenu;
            ButtonClicked += OnPresetButtonClicked;
        }

        /// <summary>
        /// Adds the tips button; its tooltip is the text of the language key.
        /// </summary>
        public void ShowTipsButton(string tipsKey, PresetBtnEventHandler btnArgsCallback = null)
        {
            RemoveButton(TipsKey);
            AddButton(TipsKey, string.Empty, "Icon.Tips", Theme.Strings[tipsKey] ?? tipsKey);
            _tipsCallback = btnArgsCallback;
        }

        /// <summary>
        /// Adds the settings button; with autoOpenPopup a click opens the frame's context menu.
        /// </summary>
        public void ShowSettingsButton(PresetBtnEventHandler btnArgsCallback = null, bool autoOpenPopup = true)
        {
            RemoveButton(SettingsKey);
            AddButton(SettingsKey, string.Empty, "Icon.Setting");
            _settingsCallback = btnArgsCallback;
            _autoOpenPopup = autoOpenPopup;
        }

        private void OnPresetButtonClicked(ButtonItemModel button)
        {
            if (Equals(button?.Key, TipsKey))
            {
                _tipsCallback?.Invoke(button);
            }
            else if (Equals(button?.Key, SettingsKey))
            {
                if (_autoOpenPopup && _systemMenu != null)
                {
                    var menu = new ContextMenu();
                    _systemMenu.CreateFrameContextMenu(menu);
                    menu.IsOpen = true;
                }
                _settingsCallback?.Invoke(button);
            }
        }
    }
}
