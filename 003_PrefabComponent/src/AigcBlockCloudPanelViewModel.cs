using System.Linq;
using Privotec.Util;
using PrefabComponent.Base;
using PrefabComponent.Business.MarketCloudMap;
using PrefabComponent.Plugin.Interface;
using PrefabComponent.ViewModel;

namespace PrefabComponent
{
    /// <summary>
    /// Block cloud panel (BlockCloudMT): the title bar (AigcBlockCloudTitleBarViewModel) over the
    /// cloud map of industry blocks (MarketCloudMapViewModel). The title bar's indicator colours
    /// the cloud; a colour chosen in the cloud map goes back to the title bar. Both are kept in
    /// the plug-in setting.
    /// </summary>
    public class AigcBlockCloudPanelViewModel : BaseViewModel
    {
        private readonly AigcBlockCloudTitleBarViewModel _titleBarVM;
        private readonly MarketCloudMapViewModel _contentVM;
        private AigcBlockCloudSettingViewModel _settingViewModel;

        protected IPluginSetting Config { get; set; }

        public AigcBlockCloudTitleBarViewModel TitleBarViewModel => _titleBarVM;

        public MarketCloudMapViewModel ContentViewModel => _contentVM;

        public AigcBlockCloudPanelViewModel(IPluginSetting config, IFrameMenuCreator frameMenu, IPluginMessageCenter msgCenter)
        {
            Config = config;
            LoadConfig(config?.PluginSetting);
            _titleBarVM = new AigcBlockCloudTitleBarViewModel(_settingViewModel, frameMenu);
            _contentVM = new MarketCloudMapViewModel();
        }

        public override void LoadConfig(string config)
        {
            // Unparseable settings or an indicator the cloud does not offer fall back to defaults.
            if (!JsonHelper.DeserializeObject(config, out AigcBlockCloudSettingViewModel settingViewModel))
            {
                settingViewModel = new AigcBlockCloudSettingViewModel();
            }

            if (settingViewModel.IndexType == null
                || !AigcBlockCloudConstants.IndexFields.ContainsKey(settingViewModel.IndexType))
            {
                settingViewModel.IndexType = AigcBlockCloudConstants.IndexRisePercentage;
            }

            _settingViewModel = settingViewModel;
        }

        public override string SaveConfig()
        {
            var text = JsonHelper.SerializeObjectByModel(_settingViewModel);
            if (Config != null)
            {
                Config.PluginSetting = text;
            }

            return text;
        }

        /// <summary>Title bar indicator: colour the cloud by it and keep it.</summary>
        private void OnIndexChanged(string index)
        {
            if (!AigcBlockCloudConstants.IndexFields.TryGetValue(index, out var field))
            {
                return;
            }

            _settingViewModel.IndexType = index;
            SaveConfig();
            _contentVM.SetColorSelectId(field);
        }

        /// <summary>Colour chosen in the cloud map: show it in the title bar and keep it.</summary>
        private void OnCloudSelected(object sender, SelectedEvent e)
        {
            // Matched by field, since the shown name follows the language.
            var index = AigcBlockCloudConstants.IndexFields.FirstOrDefault(p => p.Value.Equals(e.DataId)).Key;
            if (e.Type != ComboxType.Color || index == null)
            {
                return;
            }

            _settingViewModel.IndexType = index;
            SaveConfig();
            _titleBarVM.UpdateIndexTypeSelection(index);
        }

        public override void Start()
        {
            _titleBarVM.IndexChanged += OnIndexChanged;
            _contentVM.SelectedEventHandler += OnCloudSelected;
            _contentVM.SetColorSelectId(AigcBlockCloudConstants.IndexFields[_settingViewModel.IndexType]);
            _contentVM.Start();
        }

        public override void Stop()
        {
            _titleBarVM.IndexChanged -= OnIndexChanged;
            _contentVM.SelectedEventHandler -= OnCloudSelected;
            _contentVM.Stop();
        }
    }
}
