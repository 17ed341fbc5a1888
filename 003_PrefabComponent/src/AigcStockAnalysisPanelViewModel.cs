/*
 * Backs a stock-analysis panel that shows either a limit-reason summary or a short-watch profile
 * for the security most recently pushed through the plugin message center. The constructor
 * subscribes to messages, restores the chosen analysis type from the saved plugin setting and
 * builds the title bar with an analysis combo box, a settings button and a title. A cast-security
 * message stores the security and calls Start, which re-registers the panel with the global timer,
 * refreshes the title with the security name and runs UpdateData. UpdateData picks one of two
 * fetches by _analysisType and toggles LimitReasonVisible; timer ticks and combo box selections
 * call it again.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.Context.Misc;
using Privotec.Context;
using Privotec.Core.DataModel;
using Privotec.Core;
using Privotec.DataModel.Business;
using PrefabComponent.Base;
using PrefabComponent.Business.AigcStockAnalysis;
using static PrefabComponent.Util.PrivotecContextHelper;
using PrefabComponent.ViewModel.TitleBar;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Generic;
using Privotec.UI;
using Privotec.Util;
using System.Linq;
using System.Threading.Tasks;
using PrefabComponent.Plugin.Interface;
using PrefabComponent.UI.TitleBar;
using PrefabComponent.Components.AigcStockAnalysis;

namespace PrefabComponent
{
    public partial class AigcStockAnalysisPanelViewModel : BaseViewModel, ITimerCallBackSettable
    {
        /// <summary>
        /// 插件设置信息
        /// </summary>
        protected IPluginSetting Config
        {
            get;
            set;
        }

        /// <summary>
        /// Set on each timer tick to whether the market was in trade or auction time, so that one
        /// extra refresh runs on the first tick after the session ends; Stop clears it.
        /// </summary>
        private bool _lastRequest;

        private string _contentText = string.Empty;
        public string ContentText
        {
            get => _contentText;
            set => SetProperty(ref _contentText, value);
        }

        private string _disclaimerText = string.Empty;
        public string DisclaimerText
        {
            get => _disclaimerText;
            set => SetProperty(ref _disclaimerText, value);
        }

        private readonly IPluginMessageCenter _pluginMessageCenter;
        /// <summary>
        /// The toolkit source generator turns this field into a LimitReasonVisible property with
        /// change notification; UpdateData sets it true only for the limit-reason type.
        /// </summary>
        [ObservableProperty]
        private bool limitReasonVisible = true;

        public FlexibleTitleBarViewModel TitleBarViewModel { get; } = new();
        private readonly TitleTextViewModel  _titleTextViewModel = new();
        private readonly ComboxGroupViewModel _comboxViewModel = new();
        /// <summary>
        /// Starts as the limit-reason key, is replaced by the saved setting in LoadConfig and by
        /// combo box choices; any value other than the limit-reason key selects the short-watch
        /// view.
        /// </summary>
        private string _analysisType = "AigcStockAnalysis.LimitReason";
        protected IFrameMenuCreator SystemMenu
        {
            get;
            set;
        }
        private Security _security;
        public AigcStockAnalysisSettingViewModel SettingViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Each field below becomes a generated property holding one labelled line of short-watch
        /// text, filled by RequectShortWatchDataAsync with a "--" placeholder when that part of the
        /// data is missing.
        /// </summary>
        [ObservableProperty]
        private string hotRank;

        [ObservableProperty]
        private string hightLights;

        [ObservableProperty]
        private string mainBusiness;

        [ObservableProperty]
        private string mostProfitableBusiness;

        [ObservableProperty]
        private string concepts;

        [ObservableProperty]
        private string controller;

        [ObservableProperty]
        private string region;



        /// <summary>
        /// Order matters: LoadConfig must run before ConfigureTitleBar so the combo box is
        /// preselected with the restored analysis type.
        /// </summary>
        public AigcStockAnalysisPanelViewModel(
            IPluginSetting config,
            IFrameMenuCreator frameMenuCreator,
            IPluginMessageCenter pluginMessageCenter)
        {
            Config = config;
            SystemMenu = frameMenuCreator;
            _pluginMessageCenter = pluginMessageCenter;
            _pluginMessageCenter.MessageReceived += OnMessageReceived;
            LoadConfig(config?.PluginSetting);
            ConfigureTitleBar();
        }

        private void OnMessageReceived(IPluginMessage obj)
        {
            // Ignores other message types, invalid securities and a security equal to the current
            // one, so repeated casts of the same security do not restart the timer or refetch.
            if(obj is CastSecurityMessage message &&
                !Security.IsNullOrBad(message.CastSecurity) &&
                _security != message.CastSecurity)
            {
                _security = message.CastSecurity;
                Start();
            }
        }

        public override void LoadConfig(string config)
        {
            // When the stored JSON cannot be deserialized, a default settings object is used so
            // SettingViewModel is not left unset.
            if (!JsonHelper.DeserializeObject(config, out AigcStockAnalysisSettingViewModel settingViewModel))
            {
                settingViewModel =new AigcStockAnalysisSettingViewModel();
            }
            SettingViewModel = settingViewModel;

            _analysisType = SettingViewModel.AnalysisType;
        }

        public override string SaveConfig()
        {
            // Writes the serialized settings back into the plugin setting as well as returning
            // them.
            Config.PluginSetting = JsonHelper.SerializeObjectByModel(SettingViewModel);
            return Config.PluginSetting;
        }
        private void OnComboxItemSelected(string key, string itemText)
        {
            // The selection is mirrored first; data is refetched only for the analysis combo and
            // only when the choice actually changes, so reselecting the current item does nothing.
            _comboxViewModel.SetComboxSelected(key, itemText);
            if (key == "AigcStockAnalysis" && _analysisType != itemText)
            {
                this._analysisType = itemText;
                UpdateData();
            }
        }

        private void UpdateData()
        {
            // Both fetches are started without awaiting; each returns early while no valid
            // security has been received.
            if (_analysisType == "AigcStockAnalysis.LimitReason")
            {
                this.LimitReasonVisible = true;
                this.RequectLimitReasonDataAsync();
            }
            else
            {
                this.LimitReasonVisible = false;
                this.RequectShortWatchDataAsync();
            }
        }

        private void ConfigureTitleBar()
        {
            // 下拉框
            var comBox = new ComboxGroup();
            // These item keys also become the values of _analysisType, so they must match the key
            // compared in UpdateData.
            List<string> strs = new List<string> { "AigcStockAnalysis.LimitReason", "AigcStockAnalysis.ShortWatch" };
            _comboxViewModel.AddComboxItems("AigcStockAnalysis", strs, true);
            _comboxViewModel.SetComboxSelected("AigcStockAnalysis", _analysisType);
            _comboxViewModel.ComboxItemSelected += OnComboxItemSelected;

            comBox.DataContext = _comboxViewModel;
            TitleBarViewModel.SetSlotContent(Model.SlotPosition.RightSecondary, comBox, "");

            // 添加右侧图标按钮
            var btnGroup = new IconButtonGroup();
            var bgViewModel = new PresetIconButtonGroupViewModel(SystemMenu);
            // The settings button is shown only when a menu creator was supplied.
            if(SystemMenu != null)
            {
                bgViewModel.ShowSettingsButton(btnArgsCallback: null, autoOpenPopup: false);
            }
            btnGroup.DataContext = bgViewModel;
            TitleBarViewModel.SetSlotContent(Model.SlotPosition.RightMain, btnGroup, "");

            // 添加标题
            _titleTextViewModel.Model.Text = Theme.Strings["AigcStockAnalysis.Title"];

            // The title starts as the plain localized text; UpDataTitle later appends the security
            // name once a security is known.
            var titleTextComponent = new TitleTextComponent
            {
                DataContext = _titleTextViewModel,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
            };
            TitleBarViewModel.SetSlotContent(Model.SlotPosition.LeftMain, titleTextComponent, "TitleText");
        }

        public override void Start()
        {
            // Unregistering before registering keeps a single timer registration when Start runs
            // again for a new security.
            PrivotecContext.GetInterface<IGlobalTimer>().UnRegistry(this);
            PrivotecContext.GetInterface<IGlobalTimer>().Registry(this, 600);
            UpDataTitle();
            this.UpdateData();
        }

        public async void TimerElapedCallBack()
        {
            // Both market checks use the server time and a fixed security. Example: a tick during
            // trading sets _lastRequest true and refreshes; the next tick after the close still
            // refreshes because _lastRequest was true, then stores false, so later ticks outside
            // trade and auction time refresh nothing until the market reopens.
            bool isInTrade = await PrivotecContext.GetInterface<IMarketTimeManager>().IsInTradeTime(PrivotecContext.DataAccessor.ContextProvider.ServerTime, Security.FromString("USZA300033"));
            bool isInAuction = await PrivotecContext.GetInterface<IMarketTimeManager>().IsInAutionTime(PrivotecContext.DataAccessor.ContextProvider.ServerTime, Security.FromString("USZA300033"));
            if ((_lastRequest) || (isInTrade) || (isInAuction))
            {
                _lastRequest = isInTrade || isInAuction;
                this.UpdateData();
            }
        }
        private async Task UpDataTitle()
        {
            if (Security.IsNullOrBad(_security))
            {
                return;
            }
            List<QuoteField> fields = new List<QuoteField> { QuoteFields.rise_percentage, QuoteFields.security_name };
            var response = await this.DataAccessor.RequestRealtimeDataAsync(this.DataAccessor.ParameterFactory.Realtime.Create(new Security[] { _security }, fields));
            // The name is appended in full-width parentheses only when the realtime response holds
            // a name field for this security; otherwise the title falls back to the plain text.
            if (response?.Data?.TryGetValue(_security, out var fieldsData) == true
                && (fieldsData?.TryGetValue(QuoteFields.security_name, out var name) == true))
            {
                _titleTextViewModel.Model.Text =Theme.Strings["AigcStockAnalysis.Title"] + "（"+ name?.ToString() + "）";
            }
            else
            {
                _titleTextViewModel.Model.Text = Theme.Strings["AigcStockAnalysis.Title"];
            }
           
           
        }
        public override void Stop()
        {
            this._lastRequest = false;
            PrivotecContext.GetInterface<IGlobalTimer>().UnRegistry(this);
        }

        private async Task RequectLimitReasonDataAsync()
        {
            if (Security.IsNullOrBad(_security))
            {
                return;
            }
            // The reason data is requested for the previous trade date obtained for a fixed
            // security, not for the current day.
            var time = await PrivotecContext.GetInterface<ITimeZoneMarketInfoService>().GetPreTradeDate(Security.FromString("USHI", "1A0001"));
            LimitReasonResponse limitReasonResponse = await LimitReasonService.FetchLimitReasonAsync(_security, time);
            // A missing response or an empty kind or revealed list shows the localized tips text
            // and clears the disclaimer.
            if (limitReasonResponse==null||limitReasonResponse.Data?.ReasonKindList?.Any()!=true|| limitReasonResponse.Data?.ReasonRevealedList?.Any() != true)
            {
                this.ContentText = Theme.Strings["StockAnalysisPanel_Tips"];
                this.DisclaimerText = "";
                return;
            }
            
            // Each first entry must hold exactly three values and the third (index 2) is the text
            // shown; for example a ValueList of [a, b, text] displays text, while two or four
            // values fall back to the tips.
            if (limitReasonResponse.Data.ReasonKindList.First().ValueList?.Count != 3||limitReasonResponse.Data.ReasonRevealedList.First().ValueList?.Count != 3)
            {
                this.ContentText = Theme.Strings["StockAnalysisPanel_Tips"];
                this.DisclaimerText = "";
                return;
            }
            this.ContentText = limitReasonResponse.Data.ReasonKindList.First().ValueList[2];
            this.DisclaimerText = limitReasonResponse.Data.ReasonRevealedList.First().ValueList[2];
        }

        private async Task RequectShortWatchDataAsync()
        {
            if(Security.IsNullOrBad(_security))
            {
                return;
            }
            ShortWatchResponse response = await ShortWatchService.FetchShortWatchAsync(_security);
            // With no data at all, every line is reset to its label with "--", so values from an
            // earlier security are not left on screen.
            if (response?.Data == null)
            {
                HotRank = "热度排名: --";
                HightLights = "公司亮点: --";
                MainBusiness = "主营业务: --";
                MostProfitableBusiness = "最赚钱的业务: --";
                Concepts = "所属概念: --";
                Controller = "最终控制人：--";
                Region = "所属地域：--";
                return;
            }
            // As with the limit reason, the rank is read from index 2 only when exactly three
            // values are present.
            if (response.Data.HotRank?.ValueList?.Count == 3)
            {
                HotRank = $"热度排名: {response.Data.HotRank.ValueList[2]}";
            }
            else
            {
                HotRank = "热度排名: --";
            }

         
            // Only the first highlight is shown, and an empty value counts as missing.
            if (!string.IsNullOrEmpty(response.Data.HighLights?.FirstOrDefault()?.Value))
            {
                HightLights = "公司亮点: " + response.Data.HighLights?.FirstOrDefault()?.Value;
            }
            else
            {
                HightLights = "公司亮点: --";
            }
            
            if(!string.IsNullOrEmpty(response.Data.MainBusiness?.MainBusinessDescription))
            {
                MainBusiness = "主营业务: " + response.Data.MainBusiness.MainBusinessDescription;
            }
            else
            {
                MainBusiness = "主营业务: --";
            }
           
            if (!string.IsNullOrEmpty(response.Data.MostProfitableBusiness?.Data?.FirstOrDefault()?.MostProfitableBusiness))
            {
                MostProfitableBusiness = "最赚钱的业务: " + response.Data.MostProfitableBusiness.Data.FirstOrDefault().MostProfitableBusiness; 
            }
            else
            {
                MostProfitableBusiness = "最赚钱的业务: --";
            }


            // Concept names are joined with commas, skipping empty names; for example names A,
            // empty, B give "A,B", and if no name is non-empty the placeholder is used.
            string tempString = "";
            if (response.Data.Concepts?.Any()==true)
            {
                foreach (var item in response.Data.Concepts)
                {
                    if (!string.IsNullOrEmpty(item.ConceptName))
                    {
                        if (!string.IsNullOrEmpty(tempString))
                        {
                            tempString += ",";
                        }
                        tempString += item.ConceptName;
                    }

                }
            }
            if(string.IsNullOrEmpty(tempString))
            {
                Concepts = "所属概念: --";
            }
            else
            {
                Concepts = $"所属概念：{tempString}";
            }
           

            if (!string.IsNullOrEmpty(response.Data.UltimateController?.Controller))
            {
                Controller = "最终控制人：" + response.Data.UltimateController.Controller;
            }
            else
            {
                Controller = "最终控制人：--";
            }

            // Only the first region entry is used, formatted as province then city.
            if (response.Data.Region?.Data?.Any() != true)
            {
                Region = "所属地域：--";
            }
            else
            {
                Region = $"所属地域：{response.Data.Region.Data[0].Province}, {response.Data.Region.Data[0].City}";
            }

        }
    }
}
