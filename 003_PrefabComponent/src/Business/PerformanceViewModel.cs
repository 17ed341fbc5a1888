/*
 * Shows one percentage card for each change field in GetQuoteFields, for a single security, and
 * colours each card by the sign of its value. SetSecurityAndRequest or Start fetch a realtime
 * snapshot on the thread pool, rebuild the card list on the dispatcher, and then subscribe to
 * pushes. Each push is read on a worker task and updates matching cards through the dispatcher.
 * All of these paths read the current security in _security. Cards are matched back to their
 * fields by their label through _fieldsName.
 */
using Privotec.Core;
using Privotec.Core.Interfaces.Interface;
using Privotec.Core.Interfaces.Interface.Models;
using Privotec.Core.Interfaces.Model;
using Privotec.Core.Interfaces.Reponse;
using Privotec.UI;
using PrefabComponent.UI;
using PrefabComponent.ViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using static Privotec.DataModel.Business.QuoteFields;

namespace PrefabComponent.Business
{
    public class PerformanceViewModel : OneColumnCardListViewModel
    {

        /// <summary>
        /// Maps each requested field to its card label. SetFieldNames can replace this map. A field
        /// missing from the replacement gets the default pair from FirstOrDefault in
        /// SetRequestData, so its label is null.
        /// </summary>
        private Dictionary<QuoteField, string> _fieldsName = new Dictionary<QuoteField, string>()
        {
            { Change5DayPercentage, "1W" },
            { Change20DayPercentage, "1M" },
            { Change60DayPercentage, "3M" },
            { Change120DayPercentage, "6M" },
            { NCZJ, "YTD" },
            { Change250DayPercentage, "1Y" },
        };

        /// <summary>
        /// Holds the current security. SetRequestData and RequestDataAsync compare against it so
        /// that replies for a security that was replaced in the meantime are dropped.
        /// </summary>
        private Security _security;
        private readonly PerformanceOutputScheme _outputScheme = new PerformanceOutputScheme();

        /// <summary>
        /// 绑定参数
        /// </summary>
        /// <param name="fieldsName"></param>
        public void SetFieldNames(Dictionary<QuoteField, string> fieldsName)
        {
            _fieldsName = fieldsName;
        }

        /// <summary>
        /// 绑定参数和请求数据
        /// </summary>
        /// <param name="security"></param>
        public void SetSecurityAndRequest(Security security)
        {
            _security = security;
            // The request runs on the thread pool and its bool result is discarded, so this
            // returns before any card exists.
            Task.Run(async () => await RequestDataAsync(_security));
        }

        private OneColumnCardViewModel CreateSingleCard(string key, double value)
        {
            // Green means a gain, transparent means exactly zero, and red means a loss. For
            // example, -0.5 picks Red2, and NaN also falls through to Red2.
            var backgroundKey = value > 0 ? BrushKeys.Green2 : (value == 0 ? BrushKeys.Transparent : BrushKeys.Red2);

            var card = new OneColumnCardViewModel();
            card.SetCardInfo(null, key, _outputScheme.ConvertPercentageData(value), backgroundKey, 
                TextBlockOutputScheme.RegularText, TextBlockOutputScheme.PercentDataText);
            return card;
        }

        private void SetRequestData(Security security, IRealtimeReplyData responseData)
        {
            var newCardList = new List<OneColumnCardViewModel>();
            // Skips a stale reply: if another security was set while the request was in flight,
            // the cards are not rebuilt.
            if (security.Equals(_security))
            {

                // Cards are built in the order of GetQuoteFields, whatever the order of
                // _fieldsName.
                foreach (var kvp in GetQuoteFields())
                {
                    var name = _fieldsName.FirstOrDefault(x => x.Key == kvp).Value;
                    var card = CreateSingleCard(name, responseData.GetDoubleValue(security, kvp));
                    newCardList.Add(card);
                }
                
                // RequestDataAsync calls this method through the dispatcher, so the bound
                // collection is replaced on the UI thread.
                CardCollection.ReplaceRange(newCardList);
            }
        }

        /// <summary>
        /// Returns a new list on each call. Its order sets both the card order and the fields that
        /// are requested and subscribed.
        /// </summary>
        private List<QuoteField> GetQuoteFields()
        {
            return new List<QuoteField>()
            {
                Change5DayPercentage,
                Change20DayPercentage,
                Change60DayPercentage,
                Change120DayPercentage,
                NCZJ,
                Change250DayPercentage
            };
        }

        /// <summary>
        /// 请求数据接口
        /// </summary>
        /// <param name="security"></param>
        public async Task<bool> RequestDataAsync(Security security)
        {
            // With no data accessor, nothing is requested and no subscription is made.
            if (DataAccessor == null) return false;

            var fields = GetQuoteFields();
            IRealtimeQuoteParameters param = DataAccessor.ParameterFactory.Realtime.Create(new List<Security>() { security }, fields);
            IRealtimeReplyData response = await DataAccessor.RequestRealtimeDataAsync(param);
            if (response == null || response.Data == null)
            {
                PrefabLogger?.Error("RequestRealtimeDataAsync data is null");
                return false;
            }
            // The card rebuild is awaited before subscribing, so pushes only start once the
            // snapshot cards are in place.
            await Application.Current.Dispatcher.InvokeAsync(new System.Action(() => SetRequestData(security, response)));
            // If the security changed during the awaits, the stale security is not subscribed and
            // false is returned.
            if (!security.Equals(_security)) return false;
            SubscribeData(security);
            return true;
        }

        /// <summary>
        /// 订阅数据
        /// </summary>
        /// <param name="security"></param>
        public bool SubscribeData(Security security)
        {
            if (DataAccessor == null) return false;

            // Closes the earlier subscription first, so only the newest wrapper is kept in
            // _pushWrapper.
            UnSubscribeData();

            var fields = GetQuoteFields();
            IRealtimeQuoteParameters param = DataAccessor.ParameterFactory.Realtime.Create(security, fields);
            _pushWrapper = DataAccessor.SubscribeRealtime(param);
            _pushWrapper.ParseDataPushed += PushJob_ParseDataPushed;

            return false;
        }

        /// <summary>
        /// 取消订阅
        /// </summary>
        public void UnSubscribeData()
        {
            _pushWrapper?.Close();
        }

        /// <summary>
        /// Holds the live push subscription. SubscribeData replaces it, and UnSubscribeData and
        /// Stop close it.
        /// </summary>
        private IPushWrapper<IRealtimeSubScribeData> _pushWrapper;

        private void PushJob_ParseDataPushed(IPushWrapper<IRealtimeSubScribeData> pushWrapper, IRealtimeSubScribeData pushdata)
        {
            if (null == pushdata.Data)
            {
                return;
            }
            //不能阻塞推送
            Task.Run(async () => await HandleRealTimeDateAsync(pushWrapper, pushdata));
        }

        /// <summary>
        /// Holds one security's pushed values that are not NaN, keyed by field, as gathered in
        /// HandleRealTimeDateAsync.
        /// </summary>
        public class RealTimeData
        {
            public Security Security { get; set; }

            public string Name { get; set; }

            public Dictionary<QuoteField, double> keyValuePairs { get; set; } = new Dictionary<QuoteField, double>();
        }


        private async Task HandleRealTimeDateAsync(IPushWrapper<IRealtimeSubScribeData> pushWrapper, IRealtimeSubScribeData pushdata)
        {
            List<RealTimeData> realTimeData = new List<RealTimeData>();

            // Reads _security once so that the whole push is processed for one security even if
            // the field changes midway. Pushes that do not contain this security are ignored.
            var security = _security;
            if (!pushdata.IsExists(security))
            {
                return;
            }
            var realtimedata = new RealTimeData() { Security = security };
            var realtimefields = GetQuoteFields();
            foreach (var f in realtimefields)
            {
                var value = pushdata.GetDoubleValue(security, f);
                // NaN values are left out, so a push that carries only some fields updates only
                // those cards and leaves the rest as they were.
                if(!double.IsNaN(value))
                {
                    realtimedata.keyValuePairs.Add(f, value);
                }
                
            }
            // A push with no usable value causes no UI work.
            if(realtimedata.keyValuePairs.Any())
            {
                realTimeData.Add(realtimedata);
                await UpdateRealtimeData(realTimeData);
            }
        }

        private async Task UpdateRealtimeData(List<RealTimeData> realTimeData)
        {
            foreach (var data in realTimeData)
            {
                foreach (var item in CardCollection)
                {
                    // Recovers a card's field by looking up its label in reverse. For example, a
                    // card labelled "1M" maps back to Change20DayPercentage. If two fields share a
                    // label, the first one found wins.
                    var quote = _fieldsName.FirstOrDefault(x => x.Value == item.Content.KeyValueData.Key).Key;
                    if (data.keyValuePairs.TryGetValue(quote, out double fieldValue))
                    {
                        // Updates each matching card on the UI thread, using the same text format
                        // and colour rule as CreateSingleCard.
                        await Application.Current.Dispatcher.BeginInvoke(new System.Action(() => 
                            item.SetCardInfo(null, item.Content.KeyValueData.Key, 
                            _outputScheme.ConvertPercentageData(fieldValue), 
                            fieldValue > 0 ? BrushKeys.Green2 : (fieldValue == 0 ? BrushKeys.Transparent : BrushKeys.Red2),
                            TextBlockOutputScheme.RegularText,
                            TextBlockOutputScheme.PercentDataText
                            )));
                    }
                }
            }
        }

        public override void Start()
        {
            // The request and the subscription both start here. After its snapshot arrives, the
            // request subscribes again, and SubscribeData closes the earlier wrapper before
            // opening the new one.
            Task.Run(async () => await RequestDataAsync(_security));
            SubscribeData(_security);
        }

        public override void Stop()
        {
            // Only closes the push subscription, so the cards keep their last values.
            UnSubscribeData();
        }
    }
}
