/*
 * Loads a security's volume-by-price distribution and shows it as a leftward stacked bar chart of
 * buy, sell and neutral volume, with a matching legend. Start loads once and scrolls to the top,
 * then starts a dispatcher timer whose ticks refresh only while IsIntrady returns true. Each load
 * first fetches the previous close, then queries the profile, and drops the result if the security
 * changed between awaits. A usable response is stored, and UpdateVolumeProfileData rebuilds the
 * legend and bars from it. The previous close colors each price label, and CreateHoverTips builds
 * a bar's tooltip when it is requested.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.Reponse;
using Privotec.DataModel.Business;
using Privotec.UI;
using Privotec.UI.Controls;
using PrefabComponent.Base;
using PrefabComponent.Model.HorizontalBar;
using PrefabComponent.UI;
using PrefabComponent.Util.Tools.Helpers;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace PrefabComponent.Business
{
    public partial class VolumeProfileViewModel : BaseViewModel
    {
        /// <summary>
        /// Drives the periodic refresh; the constructor sets its interval to 5 seconds, and its
        /// IsEnabled flag tells the Security setter whether Start has run and Stop has not.
        /// </summary>
        private readonly DispatcherTimer _dispatcherTimer = new DispatcherTimer();
        private Security _security;
        public Security Security
        {
            get => _security;
            set
            {
                // A repeated value, or one that Security.IsNullOrBad rejects, is ignored, and the
                // current security stays in place.
                if (_security != value && !Security.IsNullOrBad(value))
                {
                    _security = value;
                    // While the timer runs, a new security reloads at once and scrolls to the top,
                    // on the timer's thread so it cannot race its ticks. Before Start, the first
                    // load is left to Start.
                    if (_dispatcherTimer.IsEnabled)
                    {
                        _dispatcherTimer.Dispatcher.InvokeAsync(async () =>
                        {
                            await RequestVolumeProfileDataAsync(true);
                        });
                    }
                }
            }
        }
        /// <summary>
        /// A null delegate yields null from the null-conditional call, which is not true, so every
        /// tick is skipped until this is set.
        /// </summary>
        public Func<bool> IsIntrady { get; set; }
        /// <summary>
        /// Required for loading: while it is null, RequestVolumeProfileDataAsync returns without
        /// doing anything.
        /// </summary>
        public Func<string> GetCurrentTradingDay { get; set; }
        public int Combine { get; set; }

        public string BuyChartColorKey { get; set; } = BrushKeys.CandleRise;
        public string SellChartColorKey { get; set; } = BrushKeys.CandleFall;
        public string UnknowChartColorKey { get; set; } = BrushKeys.C21;

        public string PriceRiseTextColorKey { get; set; } = BrushKeys.DataRise;
        public string PriceFallTextColorKey { get; set; } = BrushKeys.DataFall;
        public string PriceUnchangedTextColorKey { get; set; } = BrushKeys.C21;

        public string PercentTextColorKey { get; set; } = BrushKeys.C11;
        public string BarChartHoverTextColorKey { get; set; } = BrushKeys.C11;

        [ObservableProperty]
        public LeftwardBarChartViewModel leftwardBarChartViewModel = new LeftwardBarChartViewModel();

        [ObservableProperty]
        public LegendViewModel legendViewModel = new LegendViewModel();

        private readonly List<QuoteField> _quoteFields = new List<QuoteField>() { QuoteFields.prev_close };
        /// <summary>
        /// Stays NaN until the first realtime response arrives; GetTextColorKey treats NaN as
        /// unchanged.
        /// </summary>
        private double _prevClose = double.NaN;

        /// <summary>
        /// Only replaced by a non-empty response, so an empty or failed refresh leaves the last
        /// good data in place.
        /// </summary>
        private IQueryVolumeProfileResponse _lastVolumeProfileResponse = null;

        public string TradePeriod { get; set; } = "ALL";
        public int Count { get; set; } = 50;

        public VolumeProfileViewModel()
        {
            SetTimerInterval(5);
            _dispatcherTimer.Tick += DispatcherTimerTick;
        }

        private async void DispatcherTimerTick(object sender, EventArgs e)
        {
            // Ticks outside the intraday check keep the chart as it is.
            if (IsIntrady?.Invoke() != true)
            {
                return;
            }
            // Passes false so a periodic refresh keeps the user's scroll position.
            await RequestVolumeProfileDataAsync(false);
        }

        private async Task RequestVolumeProfileDataAsync(bool isScrollTop)
        {
            if (Security.IsNullOrBad(_security) || GetCurrentTradingDay == null)
            {
                return;
            }
            // Snapshot used after each await to tell whether the security was switched in the
            // meantime.
            var curSecurity = _security;

            var realtimeResponse = await DataAccessor.RequestIntradayRealtimeDataAsync(DataAccessor.ParameterFactory.Realtime.Create(_security, _quoteFields));

            if (curSecurity != _security) //证券已切换，则放弃刷新
            {
                return;
            }

            // Stored before the bars are built, because GetTextColorKey reads it for every price
            // label.
            _prevClose = realtimeResponse.GetDoubleValue(curSecurity, QuoteFields.prev_close);

            // Queries with the snapshot rather than the field, so the request matches the security
            // that the check above confirmed.
            var volumeProfileResult = await DataAccessor.QueryVolumeProfileAsync(DataAccessor.ParameterFactory.Business.CreateVolumeProfileParameter(curSecurity, GetCurrentTradingDay(), TradePeriod, Count, Combine));

            if (curSecurity != _security || volumeProfileResult.InvokeCode == Privotec.Core.Interfaces.DataAccess.Business.ResultCode.Error)//证券已切换或网络错误，则放弃刷新
            {
                return;
            }

            var volumeProfileResponse = volumeProfileResult.Value;

            // Empty means a null response, a null distribution or zero total volume; the status
            // becomes NoData but the stored response is left unchanged.
            if (volumeProfileResponse is null || volumeProfileResponse.Distribute is null || volumeProfileResponse.TotalVolume == 0)
            {
                UpdateStatus(DataStatus.NoData);
                return;
            }
            _lastVolumeProfileResponse = volumeProfileResponse;

            UpdateVolumeProfileData(isScrollTop);
        }

        /// <summary>
        /// This rebuilds the legend and every bar from the last stored response. It runs on the
        /// thread of Start, the timer or a security change.
        /// </summary>
        private void UpdateVolumeProfileData(bool isScrollTop)
        {
            if (_lastVolumeProfileResponse is null)
            {
                UpdateStatus(DataStatus.NoData);
                return;
            }
            // Buy, sell and neutral come in the same order as each bar's stacked segments, which
            // CreateHoverTips relies on through index 2.
            var legendList = new List<LegendItemViewModel>()
            {
                new LegendItemViewModel()
                {
                    BkColorKey = BuyChartColorKey,
                    Text = Theme.Strings["aipc_volume_profile_buy"],
                },
                new LegendItemViewModel()
                {
                    BkColorKey = SellChartColorKey,
                    Text = Theme.Strings["aipc_volume_profile_sell"],
                },
                new LegendItemViewModel()
                {
                    BkColorKey = UnknowChartColorKey,
                    Text = Theme.Strings["aipc_volume_profile_neutral"],
                },
            };

            // Horizontal Bar
            var barData = new List<LeftwardBarItemModel>();

            // One bar per distribution entry, kept in response order.
            foreach (var item in _lastVolumeProfileResponse.Distribute)
            {

                // Volumes are converted to double for the segments; a null price is formatted as 0
                // for the label but colored as unchanged, because GetTextColorKey receives the
                // null itself.
                var barItem = new LeftwardBarItemModel()
                {
                    StackedData = new List<HorizontalBarItemModel>()
                    {
                        new HorizontalBarItemModel()
                        {
                            BarColorKey = BuyChartColorKey,
                            BarData = PrivotecHelper.IntConvertToDouble(item.Buy),
                            BarName = Theme.Strings["aipc_volume_profile_buy"]
                        },
                        new HorizontalBarItemModel()
                        {
                            BarColorKey = SellChartColorKey,
                            BarData = PrivotecHelper.IntConvertToDouble(item.Sell),
                            BarName = Theme.Strings["aipc_volume_profile_sell"]
                        },
                        new HorizontalBarItemModel()
                        {
                            BarColorKey = UnknowChartColorKey,
                            BarData = PrivotecHelper.IntConvertToDouble(item.Unknown),
                            BarName = Theme.Strings["aipc_volume_profile_neutral"]
                        }
                    },
                    LegendName = PrivotecHelper.UsPriceRule(item.Price ?? 0),
                    BarNameColorKey = GetTextColorKey(item.Price),
                    BarValueColorKey = PercentTextColorKey,
                    GetHoverTips = CreateHoverTips,
                };
                barItem.ItemStyle.MinBarWidth = 2;
                barItem.ItemStyle.CornerRadius = 0;
                barItem.ItemStyle.ChildPadding = 0;

                barData.Add(barItem);
            }

            LegendViewModel.UpdateLegend(legendList);
            LeftwardBarChartViewModel.IsScrollTop = isScrollTop;
            // TotalVolume here is never zero, since the empty check above returns first.
            LeftwardBarChartViewModel.SumValue = _lastVolumeProfileResponse.TotalVolume;
            LeftwardBarChartViewModel.SetData(barData);
            // Counts an empty distribution as no data; the status change is queued on the
            // application dispatcher.
            UpdateStatus(barData.Count > 0 ? DataStatus.Normal : DataStatus.NoData);
            LeftwardBarChartViewModel.InvalidatePrefab();
        }

        /// <summary>
        /// Builds a fresh 100-wide panel on each request: a price row (label left, the bar's price
        /// text right in its color) and then one row per segment with the name on the left and the
        /// formatted volume on the right.
        /// </summary>
        private StackPanel CreateHoverTips(HorizontalBarItem horizontalBarItem)
        {
            var panel = new StackPanel()
            {
                Orientation = Orientation.Vertical,
                Width = 100,
                Margin = new Thickness(4)
            };

            //1、价格行
            var priceRow = new DockPanel()
            {
                LastChildFill = false
            };
            var priceNameTextBlock = new TextBlock()
            {
                Text = Theme.Strings["aipc_price"]
            };
            
            priceRow.AddChild(priceNameTextBlock, Dock.Left);
            var priceValueTextBlock = new TextBlock()
            {
                Text = horizontalBarItem.LegendName
            };
            priceValueTextBlock.SetForegroundKey(horizontalBarItem.LegendNameColor);
            priceRow.AddChild(priceValueTextBlock, Dock.Right);


            panel.Children.Add(priceRow);

            //2、内部柱状图数据
            foreach (var item in horizontalBarItem.BarDataList)
            {
                var dockPanel = new DockPanel()
                {
                    LastChildFill = false,
                    Margin = new Thickness(0, 8, 0, 0)
                };

                var textBlockName = new TextBlock() { Text = item.BarName ?? "" };
                // The third segment is the neutral one as UpdateVolumeProfileData builds it, so it
                // keeps the default foreground instead of its bar color.
                if (horizontalBarItem.BarDataList.IndexOf(item) != 2)
                {
                    textBlockName.SetForegroundKey(item.BarColorKey);
                }
                dockPanel.AddChild(textBlockName, Dock.Left);

                var textBlockValue = new TextBlock() { Text = FormatVolume(item.BarData) };
                if (horizontalBarItem.BarDataList.IndexOf(item) != 2)
                {
                    textBlockValue.SetForegroundKey(item.BarColorKey);
                }
                dockPanel.AddChild(textBlockValue, Dock.Right);

                panel.Children.Add(dockPanel);
            }
            return panel;
        }

        /// <summary>
        /// Uses a 0.000001 tolerance. With a previous close of 10.00, a price of 10.05 is a rise,
        /// 9.95 is a fall and 10.0000005 is unchanged; a NaN close or a null price is also
        /// unchanged.
        /// </summary>
        private string GetTextColorKey(double? curPrice)
        {
            if (double.IsNaN(_prevClose) || !curPrice.HasValue || Math.Abs(curPrice.Value - _prevClose) < 0.000001)
            {
                return PriceUnchangedTextColorKey;
            }
            if (curPrice > _prevClose)
            {
                return PriceRiseTextColorKey;
            }
            return PriceFallTextColorKey;
        }

        /// <summary>
        /// Suffixes indexed by the power of 1000 that FormatVolume computes.
        /// </summary>
        private readonly string[] VOLUMEUNIT = { "", "K", "M", "B", "T" };

        /// <summary>
        /// The timer starts only after the first load finishes, so the first tick cannot overlap
        /// it, and the Security setter begins reloading at once only from then on.
        /// </summary>
        public async override void Start()
        {
            await RequestVolumeProfileDataAsync(true);
            _dispatcherTimer.Start();
        }

        /// <summary>
        /// After Stop, setting Security no longer triggers a reload, and a load already in flight
        /// still completes.
        /// </summary>
        public override void Stop()
        {
            _dispatcherTimer.Stop();
        }

        [ObservableProperty]
        public DataStatus dataStatus = DataStatus.Normal;

        public void UpdateStatus(DataStatus dataStatus)
        {
            // BeginInvoke queues the change on the application dispatcher, so callers on any
            // thread can use this and the property changes later, not before the call returns.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataStatus = dataStatus;
            }));
        }

        public string FormatVolume(double volume)
        {
            // Smaller values, including negative ones, are printed unformatted.
            if (volume < 1000)
            {
                return volume.ToString();
            }
            // Example: 1,234,567 gives log base 1000 of about 2.03, floored to 2, so 1.234567 is
            // printed as "1.23 M".
            var unitCount = (int)Math.Floor(Math.Log(volume, 1000));
            var result = volume / Math.Pow(1000, unitCount);
            return string.Format("{0:F2} {1}", result, VOLUMEUNIT[unitCount]);
        }

        public void SetTimerInterval(int interval)
        {
            // Zero or a negative value is ignored, and the previous interval stays in effect.
            if (interval > 0)
            {
                _dispatcherTimer.Interval = TimeSpan.FromSeconds(interval);
            }
        }
    }
}
