using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using PrefabComponent.Base;
using PrefabComponent.Plugin.Interface;
using Privotec.Context;
using Privotec.Core;
using Privotec.DataModel.Business;

namespace PrefabComponent.Business
{
    /// <summary>
    /// The trading status of a market: whether the security standing for it (the Shanghai index
    /// until a security is cast to the panel's group) is in its call auction, in trading or
    /// closed at the server time, and its trade date. Built on IMarketTimeManager and
    /// IDataAccessor.RequestCodeStatusDataAsync.
    /// </summary>
    public partial class TradingStatusViewModel : BaseViewModel, ITimerCallBackSettable
    {
        private const int RefreshSeconds = 10;

        [ObservableProperty]
        private Security security = RelatedSecurities.ShIndex;

        [ObservableProperty]
        private string statusText = "--";

        [ObservableProperty]
        private string tradeDate = "--";

        [ObservableProperty]
        private string time = "--";

        public TradingStatusViewModel(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter)
            : base(pluginSetting, frameMenuCreator, pluginMessageCenter)
        {
            if (pluginMessageCenter != null)
            {
                pluginMessageCenter.MessageReceived += OnMessageReceived;
            }
        }

        public override void Start()
        {
            _ = RefreshAsync();
            PrivotecContext?.GetInterface<IGlobalTimer>()?.Registry(this, RefreshSeconds);
        }

        public override void Stop()
        {
            PrivotecContext?.GetInterface<IGlobalTimer>()?.UnRegistry(this);
        }

        public void TimerElapedCallBack()
        {
            _ = RefreshAsync();
        }

        /// <summary>
        /// Asks the host for the auction and trade state at the server time, and the trade date as
        /// the other panels get it (RequestCodeStatusDataAsync).
        /// </summary>
        internal async Task RefreshAsync()
        {
            var security = Security;
            var marketTime = PrivotecContext?.GetInterface<IMarketTimeManager>();
            var dataAccessor = DataAccessor;
            if (marketTime == null || dataAccessor == null)
            {
                return;
            }

            var now = dataAccessor.ContextProvider.ServerTime;
            var isInAuction = await marketTime.IsInAutionTime(now, security);
            var isInTrade = !isInAuction && await marketTime.IsInTradeTime(now, security);
            StatusText = isInAuction ? "集合竞价" : isInTrade ? "交易中" : "休市";
            Time = now.ToString("HH:mm:ss");

            var status = await dataAccessor.RequestCodeStatusDataAsync(dataAccessor.ParameterFactory.Code.Create(security));
            TradeDate = status?.CodeStatusList.Count > 0 ? status.CodeStatusList[0].TradeDate.ToString() : "--";
        }

        private void OnMessageReceived(IPluginMessage message)
        {
            if (message is CastSecurityMessage cast && !Security.IsNullOrBad(cast.CastSecurity) && cast.CastSecurity != Security)
            {
                Security = cast.CastSecurity;
                _ = RefreshAsync();
            }
        }
    }
}
