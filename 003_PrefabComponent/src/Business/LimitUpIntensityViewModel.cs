/*
 * Builds and refreshes a panel of six cards with limit-up and limit-down statistics, each card
 * showing a figure for today and the previous day. Start first reads the trade date from the code
 * status of the ShIndex code, then sends one query and starts a dispatcher timer. That timer sends
 * the query again on every tick, with the stored trade date and the current filter list. A
 * completed response is passed to SetRequestData on the UI dispatcher, and SetRequestData replaces
 * the whole card collection. Failures are logged and leave the cards as they were, and Stop halts
 * only the timer.
 */
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.Interface.Reponse;
using Privotec.DataModel.Business;
using Privotec.UI;
using static Privotec.UI.Theme;
using PrefabComponent.Plugin.Interface;
using PrefabComponent.UI;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;



namespace PrefabComponent.Business
{

    public class LimitUpIntensityViewModel : TwoColumnCardListViewModel
    {
        #region MemberVariables
        /// <summary>
        /// 涨幅度量衡器2.0选中轮询定时器
        /// </summary>
        private readonly DispatcherTimer _dispatcherTimer = new DispatcherTimer();

        /// <summary>
        /// Date sent with every query. It starts as the construction time and is overwritten
        /// whenever GetTradeTimeAsync gets a non-empty status list.
        /// </summary>
        protected DateTime TradeTime = DateTime.Now;

        /// <summary>
        /// Formats card values as plain numbers or percentages. Initialize creates it in the
        /// constructor, so it exists before any card is built.
        /// </summary>
        private LimitUpIntensityOutputScheme _outputScheme;

        /// <summary>
        /// Filter codes sent with every query. HS is present from the start and no shown method
        /// removes it; the two setters only add or remove GEM2STAR and ST.
        /// </summary>
        private List<string> _requestFilter = new List<string>() {
            "HS",
        };

        private const string _filterHS = "HS";

        private const string _filterGEM = "GEM2STAR";

        private const string _filterST = "ST";

        /// <summary>
        /// Chooses which converter of the output scheme CreateLimitCard applies to both values of a
        /// card.
        /// </summary>
        private enum DataType
        {
            Float,
            Percentage,
        }
        #endregion MemberVariables

        #region Constructors
        public LimitUpIntensityViewModel()
        {
            Initialize();  // 初始化配置模型
            SetTimerInterval(60); // 默认设置刷新频率60秒
            // The async lambda returns void, so the timer does not wait for one request to finish
            // before the next tick. Each tick also reuses TradeTime as it is and does not fetch
            // the trade date again.
            _dispatcherTimer.Tick += new EventHandler(async (sender, e) => await RequestLimitUpperAsync());
        }

        /// <summary>
        /// The plug-in form of the constructor (the panel keeps no settings).
        /// </summary>
        public LimitUpIntensityViewModel(IPluginSetting pluginSetting, IFrameMenuCreator frameMenuCreator, IPluginMessageCenter pluginMessageCenter) : this()
        {
        }

        #endregion Constructors

        #region Methods

        void Initialize()
        {
            _outputScheme = new LimitUpIntensityOutputScheme();
        }

        /// <summary>
        /// 设置创业科技的过滤条件
        /// </summary>
        /// <param name="filter"></param>
        public void FilterGem2Star(bool filter)
        {
            // The Contains checks keep the filter free of duplicates. Calling again with the same
            // flag changes nothing, and the change applies from the next request on.
            if (filter && !_requestFilter.Contains(_filterGEM))
            {
                _requestFilter.Add(_filterGEM);
            }
            else if (!filter && _requestFilter.Contains(_filterGEM))
            {
                _requestFilter.Remove(_filterGEM);
            }
        }

        /// <summary>
        /// 设置ST的过滤条件
        /// </summary>
        /// <param name="filter"></param>
        public void FilterST(bool filter)
        {
            // Same add-or-remove pattern as FilterGem2Star, applied to the ST code.
            if (filter && !_requestFilter.Contains(_filterST))
            {
                _requestFilter.Add(_filterST);
            }
            else if (!filter && _requestFilter.Contains(_filterST))
            {
                _requestFilter.Remove(_filterST);
            }
        }

        /// <summary>
        /// 交易日期
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<DateTime> GetTradeTimeAsync()
        {
            // Asks for the status of the ShIndex code to learn the current trade date.
            var statusResult = await this.DataAccessor.RequestCodeStatusDataAsync(this.DataAccessor.ParameterFactory.Code.Create(RelatedSecurities.ShIndex));

            // On a null or empty result TradeTime keeps its previous value, so the method still
            // returns a date, at worst the construction time.
            if (statusResult != null && statusResult.CodeStatusList.Count > 0)
            {
                var tradeDate = statusResult.CodeStatusList.FirstOrDefault().TradeDate;
                // The trade date is turned into text and parsed as an eight-digit yyyyMMdd value
                // in invariant culture. Any other shape makes ParseExact throw, and no handler
                // here catches it.
                this.TradeTime = DateTime.ParseExact(tradeDate.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            }

            return this.TradeTime;
        }

        /// <summary>
        /// 请求涨跌停数据
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> RequestLimitUpperAsync()
        {
            // Without a data accessor no query can be sent. The method returns false and leaves
            // the cards untouched.
            if (this.DataAccessor == null)
                return false;

            try
            {
                QueryLimitUpperParam queryInfo = new QueryLimitUpperParam
                {
                    Filter = _requestFilter,
                    Date = this.TradeTime
                };
                IResult<IQueryLimitUpperResponse> limitUpResult = await this.DataAccessor.QueryLimitUpperInfoAsync(queryInfo);
                // Only a Completed result is read. Any other code is logged with its value, and
                // the method falls through to return false.
                if (limitUpResult.InvokeCode == ResultCode.Completed)
                {
                    ILimitUpAndLimitDownStatistics data = limitUpResult.Value.Data;

                    // Null statistics count as failure without a log entry.
                    if (data == null) return false;

                    // SetRequestData changes the card collection, so it runs on the application
                    // dispatcher. Awaiting it means true is returned only after the cards have
                    // been replaced.
                    await System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
                    {
                        this.SetRequestData(data);
                    });
                    return true;
                }
                else
                {
                    this.PrefabLogger?.Error(string.Format("QueryLimitUpperInfoAsync error code:{0}", limitUpResult.InvokeCode));
                }
            }
            catch (Exception ex)
            {
                // Any exception from the query or the card update is logged by its message and
                // turned into a false result.
                this.PrefabLogger?.Error("RequestLimitUpperAsync error " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Builds one card with two labelled values. If isRaise is true, the card gets a red title
        /// and the limit-up head style; otherwise it gets green and limit-down. The type decides
        /// whether both values are formatted as plain numbers or as percentages.
        /// </summary>
        TwoColumnCardViewModel CreateLimitCard(string title, string k1, double v1, string k2, double v2, DataType type, bool isRaise)
        {
            string titleColor = isRaise ? BrushKeys.Red2 : BrushKeys.Green2;
            TextBlockOutputScheme headScheme = isRaise
                ? TextBlockOutputScheme.LimitUp
                : TextBlockOutputScheme.LimitDown;

            var card = new TwoColumnCardViewModel();

            switch (type)
            {
                case DataType.Float:
                    card.SetData(title,
                        k1, this._outputScheme.ConvertFloatData(v1),
                        k2, this._outputScheme.ConvertFloatData(v2));
                    break;
                case DataType.Percentage:
                    card.SetData(title,
                        k1, this._outputScheme.ConvertPercentageData(v1),
                        k2, this._outputScheme.ConvertPercentageData(v2));
                    break;
            }

            // Every card shares regular text, the chosen head scheme and dim text for the
            // remaining parts, so only the colour and head style tell rising cards from falling
            // ones.
            card.SetDisplayScheme(titleColor, TextBlockOutputScheme.RegularText, headScheme, TextBlockOutputScheme.DimText, TextBlockOutputScheme.DimText, true, true);

            return card;
        }

        /// <summary>
        /// Builds six cards in a fixed order: the limit-up count, locking rate and opened count,
        /// then the same three for limit-down. The data, its two info objects and their Today and
        /// Yesterday entries are read without null checks, so all of them must be present.
        /// </summary>
        public void SetRequestData(ILimitUpAndLimitDownStatistics data)
        {
            var colList = new List<TwoColumnCardViewModel>();

            var labelToday = Languages.GetCurrentLanguageText("今日");
            var labelYesterday = Languages.GetCurrentLanguageText("昨日");

            var limitUpInfoToday = data.LimitUpInfo.Today;
            var limitUpInfoYesterday = data.LimitUpInfo.Yesterday;
            var limitDownInfoToday = data.LimitDownInfo.Today;
            var limitDownInfoYesterday = data.LimitDownInfo.Yesterday;

            // 涨停板
            var col1 = this.CreateLimitCard(Languages.GetCurrentLanguageText("涨停板"),
                                           labelToday, limitUpInfoToday.ToLimitPriceCount,
                                           labelYesterday, limitUpInfoYesterday.ToLimitPriceCount,
                                           DataType.Float, true);
            colList.Add(col1);

            // 涨停封板率
            var col2 = this.CreateLimitCard(Languages.GetCurrentLanguageText("涨停封板率"),
                                           labelToday, limitUpInfoToday.lockingRate,
                                           labelYesterday, limitUpInfoYesterday.lockingRate,
                                           DataType.Percentage, true);
            colList.Add(col2);

            // 涨停打开
            var col3 = this.CreateLimitCard(Languages.GetCurrentLanguageText("涨停打开"),
                                           labelToday, limitUpInfoToday.FaledLimitCount,
                                           labelYesterday, limitUpInfoYesterday.FaledLimitCount,
                                           DataType.Float, true);
            colList.Add(col3);

            // 跌停板
            var col4 = this.CreateLimitCard(Languages.GetCurrentLanguageText("跌停板"),
                                           labelToday, limitDownInfoToday.ToLimitPriceCount,
                                           labelYesterday, limitDownInfoYesterday.ToLimitPriceCount,
                                           DataType.Float, false);
            colList.Add(col4);

            // 跌停封板率
            var col5 = this.CreateLimitCard(Languages.GetCurrentLanguageText("跌停封板率"),
                                           labelToday, limitDownInfoToday.lockingRate,
                                           labelYesterday, limitDownInfoYesterday.lockingRate,
                                           DataType.Percentage, false);
            colList.Add(col5);

            // 跌停打开
            var col6 = this.CreateLimitCard(Languages.GetCurrentLanguageText("跌停打开"),
                                           labelToday, limitDownInfoToday.FaledLimitCount,
                                           labelYesterday, limitDownInfoYesterday.FaledLimitCount,
                                           DataType.Float, false);
            colList.Add(col6);

            // Swaps the whole set of cards in one call, so the panel never shows a mix of old and
            // new cards.
            this.CardCollection.ReplaceRange(colList);
        }

        /// <summary>
        /// The interval is in seconds; for example, 60 gives one tick per minute. The constructor
        /// sets 60 before the tick handler is attached.
        /// </summary>
        public void SetTimerInterval(int interval)
        {
            _dispatcherTimer.Interval = TimeSpan.FromSeconds(interval);
        }

        /// <summary>
        /// 开始实时刷新
        /// </summary>
        public override void Start()
        {
            // Fetching the trade date and then sending the first request run in that order on a
            // thread-pool task that is not awaited. Start returns at once, and the timer's first
            // tick comes one full interval later.
            System.Threading.Tasks.Task.Run(async () =>
            {
                await this.GetTradeTimeAsync();
                await this.RequestLimitUpperAsync();
            });
            _dispatcherTimer.Start();
        }

        /// <summary>
        /// 停止实时刷新
        /// </summary>
        public override void Stop()
        {
            // Stopping the timer prevents only future ticks; a request already running still
            // finishes and may still replace the cards.
            _dispatcherTimer.Stop();
        }

        /// <summary>
        /// Fills the panel with fixed sample figures without any query: counts of 85 for today and
        /// 71 for yesterday, and rates of 0.85 and 0.71, shown through the percentage formatter.
        /// </summary>
        public void Test()
        {
            var colList = new List<TwoColumnCardViewModel>();

            var labelToday = Languages.GetCurrentLanguageText("今日");
            var labelYesterday = Languages.GetCurrentLanguageText("昨日");

            // 涨停板
            var limitUpCountStatisticsToday = 85;
            var limitUpCountStatisticsYesterday = 71;

            // 涨停打开
            var limitDownCountStatisticsToday = 85;
            var limitDownCountStatisticsYesterday = 71;

            // 涨停封板率
            double limitUpRateStatisticsToday = 0.85;
            double limitUpRateStatisticsYesterday = 0.71;

            // 跌停板
            var counterLimitDownCountStatisticsToday = 85;
            var counterLimitDownCountStatisticsYesterday = 71;

            // 涨停板
            var col1 = this.CreateLimitCard(Languages.GetCurrentLanguageText("涨停板"),
                                           labelToday, limitUpCountStatisticsToday,
                                           labelYesterday, limitUpCountStatisticsYesterday,
                                           DataType.Float, true);
            // 涨停封板率
            var col2 = this.CreateLimitCard(Languages.GetCurrentLanguageText("涨停封板率"),
                                           labelToday, limitUpRateStatisticsToday,
                                           labelYesterday, limitUpRateStatisticsYesterday,
                                           DataType.Percentage, true);

            // 打开次数
            var col3 = this.CreateLimitCard(Languages.GetCurrentLanguageText("涨停打开"),
                                           labelToday, limitDownCountStatisticsToday,
                                           labelYesterday, limitDownCountStatisticsYesterday,
                                           DataType.Float, true);
            var col4 = this.CreateLimitCard(Languages.GetCurrentLanguageText("跌停板"),
                                           labelToday, counterLimitDownCountStatisticsToday,
                                           labelYesterday, counterLimitDownCountStatisticsYesterday,
                                           DataType.Float, false);

            // 跌停封板率
            double counterLimitDownRateStatisticsToday = 0.85;
            double counterLimitDownRateStatisticsYesterday = 0.71;

            var col5 = this.CreateLimitCard(Languages.GetCurrentLanguageText("跌停封板率"),
                                           labelToday, counterLimitDownRateStatisticsToday,
                                           labelYesterday, counterLimitDownRateStatisticsYesterday,
                                           DataType.Percentage, false);

            // 打开次数
            var openNumberStatisticsToday = 85;
            var openNumberStatisticsYesterday = 71;

            var col6 = this.CreateLimitCard(Languages.GetCurrentLanguageText("跌停打开"),
                                           labelToday, openNumberStatisticsToday,
                                           labelYesterday, openNumberStatisticsYesterday,
                                           DataType.Float, false);

            // Adds the cards in the same order that SetRequestData uses, so the layout matches
            // live data.
            colList.Add(col1); colList.Add(col2); colList.Add(col3);
            colList.Add(col4); colList.Add(col5); colList.Add(col6);

            this.CardCollection.ReplaceRange(colList);
        }

        #endregion Methods

    }
}
