using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Plugin.Interface;
using Privotec.Context;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.DataModel.Business;
using Privotec.Util;
using static Privotec.UI.Theme;

namespace PrefabComponent.Business
{
    /// <summary>
    /// Limit-up data under the heading of the chosen board type (LimitUpDataSettingViewModel): the
    /// limit-up count, seal rate and opened count, today against yesterday, from
    /// QueryLimitUpperInfoAsync, refreshed every 60 s by the global timer.
    /// </summary>
    public partial class LimitUpDataViewModel : BaseViewModel, ITimerCallBackSettable
    {
        private LimitUpDataSettingViewModel _setting = new LimitUpDataSettingViewModel();

        /// <summary>
        /// The limit-up side of the last answer; null until one arrived.
        /// </summary>
        [ObservableProperty]
        private LimitStatistics limitUpInfo;

        public LimitUpDataViewModel(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
            : base(pluginSetting, frameMenuCreator, pluginMessageCenter)
        {
        }

        public string LimitUpTypeText => Languages.GetCurrentLanguageText(_setting.LimitUpType);

        public override void LoadConfig(string config)
        {
            if (!string.IsNullOrEmpty(config))
            {
                _setting = JsonHelper.DeserializeObjectByString<LimitUpDataSettingViewModel>(config) ?? new LimitUpDataSettingViewModel();
            }
        }

        /// <summary>
        /// Asks for the Shanghai/Shenzhen ("HS") statistics of the trade date (today when none is
        /// known); an answer without data leaves the shown values as they were.
        /// </summary>
        public async Task<bool> RequestDataAsync()
        {
            if (DataAccessor == null)
            {
                return false;
            }
            try
            {
                var query = new QueryLimitUpperParam { Filter = new List<string> { "HS" } };
                // The trade date first, as LimitUpIntensityViewModel asks for it.
                var status = await DataAccessor.RequestCodeStatusDataAsync(DataAccessor.ParameterFactory.Code.Create(RelatedSecurities.ShIndex));
                if (status?.CodeStatusList.Count > 0)
                {
                    query.Date = DateTime.ParseExact(status.CodeStatusList[0].TradeDate.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
                }
                var result = await DataAccessor.QueryLimitUpperInfoAsync(query);
                if (result?.InvokeCode == ResultCode.Completed && result.Value?.Data?.LimitUpInfo != null)
                {
                    LimitUpInfo = result.Value.Data.LimitUpInfo;
                    return true;
                }
                PrefabLogger?.Error("QueryLimitUpperInfoAsync: " + result?.Value?.ErrorMsg);
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error("LimitUpData request error " + ex.Message);
            }
            return false;
        }

        public void TimerElapedCallBack()
        {
            _ = RequestDataAsync();
        }

        public override void Start()
        {
            _ = RequestDataAsync();
            PrivotecContext?.GetInterface<IGlobalTimer>()?.Registry(this, 60);
        }

        public override void Stop()
        {
            PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
        }
    }
}
