/*
 * Shows how the traded money for the current security splits across four order-size buckets (extra
 * large, large, medium, small) in each direction, as an eight-slice pie chart and a four-row
 * bidirectional bar legend with inflow and outflow totals in its header. Data arrives two ways: a
 * one-shot request when the view model starts or the security changes, then a realtime push
 * subscription on the same eight quote fields. Both paths end in DoParseResponse, which stores the
 * latest snapshot and rebuilds both charts. The subscription handle is shared state guarded by a
 * lock, and any old subscription is closed before a new one opens. Status changes are posted to
 * the WPF dispatcher so they can be raised from background threads.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Privotec;
using Privotec.Core;
using Privotec.Core.Interfaces.Interface;
using Privotec.Core.Interfaces.Interface.Models;
using Privotec.Core.Interfaces.Reponse;
using Privotec.DataModel.Business;
using Privotec.UI;
using Privotec.UI.Controls;
using OxyPlot;
using OxyPlot.Series;
using PrefabComponent.Base;
using PrefabComponent.Model.HorizontalBar;
using PrefabComponent.Prefab.Component;
using PrefabComponent.Util.Tools.Helpers;
using PrefabComponent.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ZZ = PrefabComponent.UI.HorizontalBarItem;

namespace PrefabComponent.Business
{
    public partial class OrderFlowDistributionViewModel : BaseViewModel
    {
        /// <summary>
        /// Read by the request and the push handler; replaced only through the Security setter.
        /// </summary>
        private Security _security;

        /// <summary>
        /// Latest complete snapshot; stays null until the first response that has all eight fields
        /// and no NaN values.
        /// </summary>
        private OrderFlowDistributionData _lastOrderFlowDistributionData;

        /// <summary>
        /// Active realtime subscription, or null when none is open; created and cleared only under
        /// _subscribeLock.
        /// </summary>
        private IPushWrapper<IRealtimeSubScribeData> pushWrapper;

        /// <summary>
        /// Serializes subscribe and unsubscribe, which can run both from Start and from the
        /// Task.Run in the Security setter; C# locks are reentrant, so DoSubsribe can call
        /// UnSubsribe while holding it.
        /// </summary>
        private readonly object _subscribeLock = new object();

        /// <summary>
        /// Used for the initial request, the subscription and the completeness checks alike; the
        /// first four map to inflow and the last four to outflow, from extra large down to small.
        /// </summary>
        private readonly List<QuoteField> _quoteFields = new List<QuoteField>()
        {
            QuoteFields.BIGBUYMONEY1, QuoteFields.BIGBUYMONEY2, QuoteFields.BIGBUYMONEY3, QuoteFields.BIGBUYMONEY4,
            QuoteFields.BIGSELLMONEY1, QuoteFields.BIGSELLMONEY2, QuoteFields.BIGSELLMONEY3, QuoteFields.BIGSELLMONEY4
        };
        /// <summary>
        /// Decides whether a security change refetches at once; if it is unset, the
        /// null-conditional call yields null rather than true, so nothing is reloaded until Start.
        /// </summary>
        public Func<bool> IsPluginVisible { get; set; }

        public Security Security
        {
            get => _security;
            set
            {
                // Same or null/bad values are ignored, so assigning null keeps the previous
                // security and its data.
                if (_security != value && !Security.IsNullOrBad(value))
                {
                    _security = value;
                    if (IsPluginVisible?.Invoke() == true)
                    {
                        // Runs off the caller's thread: the old subscription closes first, so
                        // pushes for the old security stop, and the new one opens only after the
                        // initial request has finished.
                        Task.Run(async () =>
                        {
                            UnSubsribe();
                            await RequestOrderFlowDistributionDataAsync();
                            DoSubsribe();
                        });
                    }
                }
            }
        }

        public PrivotecPieChartViewModel PieChartViewModel { get; set; } = new();

        public string XLInflowColorKey { get; set; } = BrushKeys.Green3;

        public string XLOutflowColorKey { get; set; } = BrushKeys.Red4;

        public string LInflowColorKey { get; set; } = BrushKeys.Green4;

        public string LOutflowColorKey { get; set; } = BrushKeys.Red6;

        public string MInflowColorKey { get; set; } = BrushKeys.Green5;

        public string MOutflowColorKey { get; set; } = BrushKeys.Red8;

        public string SInflowColorKey { get; set; } = BrushKeys.Green9;

        public string SOutflowColorKey { get; set; } = BrushKeys.Red9;

        public BidirectionalBarChartViewModel PieChartLegendViewModel { get; set; } = new BidirectionalBarChartViewModel();

        [ObservableProperty]
        public DataStatus dataStatus = DataStatus.Normal;

        public OrderFlowDistributionViewModel()
        {
            // Configures the pie once: no hover tracker, zero plot margins, no labels inside
            // slices, and the first slice starting at -90 degrees.
            PieChartViewModel.PlotModel.IsHoverTrackEnabled = false;
            PieChartViewModel.PlotModel.PlotMargins = new OxyThickness(default);
            PieChartViewModel.DefaultSeries.InsideLabelFormat = null;
            PieChartViewModel.DefaultSeries.StartAngle = -90;
            (PieChartViewModel.DefaultSeries as PrivotecPieSeries).HideLabelThreshold = 0.03;
            // In OxyPlot pie label formats, argument 2 is the slice percentage, so a slice of
            // 12.3456% is labelled "12.35%".
            PieChartViewModel.DefaultSeries.OutsideLabelFormat = "{2:F2}%";
            PieChartViewModel.DefaultSeries.FontSize = 12;
        }

        private void DoSubsribe()
        {
            lock (_subscribeLock)
            {
                UnSubsribe();
                // Uses the same parameters as the initial request, so pushes carry the same eight
                // fields.
                pushWrapper = DataAccessor.SubscribeRealtime(DataAccessor.ParameterFactory.Realtime.Create(_security, _quoteFields));
                pushWrapper.ParseDataPushed += Dispatcher_ParseDataPushed;
            }
        }

        private void UnSubsribe()
        {
            lock (_subscribeLock)
            {
                if (pushWrapper != null)
                {
                    // The handler is detached before Close so the closed wrapper no longer calls
                    // into this view model.
                    pushWrapper.ParseDataPushed -= Dispatcher_ParseDataPushed;
                    pushWrapper.Close();
                    pushWrapper = null;
                }
            }
        }

        private async Task RequestOrderFlowDistributionDataAsync()
        {
            if (Security.IsNullOrBad(_security))
            {
                return;
            }
            // Captured so a security change during the await can be detected.
            Security security = _security;
            var result = await DataAccessor.RequestIntradayRealtimeDataAsync(DataAccessor.ParameterFactory.Realtime.Create(_security, _quoteFields));
            // A newer security was set while waiting; this result is stale and is dropped without
            // touching the status.
            if (security != _security)
            {
                return;
            }
            // Any missing field counts as no data, because the charts need all eight buckets.
            if (result?.Data == null || !result.IsExists(_security) || !_quoteFields.All((QuoteField field) => result.Data[security].ContainsKey(field)))
            {
                UpdateStatus(DataStatus.NoData);
                return;
            }
            IDictionary<QuoteField, double> resultDoubleValues = result.GetDoubleValues(_security, _quoteFields);
            DoParseResponse(resultDoubleValues);
        }

        /// <summary>
        /// Incomplete or NaN input returns silently, leaving the previous snapshot, charts and
        /// status as they were. Example: buy values 5, 3, 2 and 1 give an InflowAmount of 11.
        /// </summary>
        private void DoParseResponse(IDictionary<QuoteField, double> result)
        {
            if (!_quoteFields.All(field => result.ContainsKey(field)) || result.Any(iter => double.IsNaN(iter.Value)))
            {
                return;
            }
            OrderFlowDistributionData orderFlowDistributionData = new OrderFlowDistributionData();
            orderFlowDistributionData.Inflow.ExtraLarge = result[QuoteFields.BIGBUYMONEY1];
            orderFlowDistributionData.Inflow.Large = result[QuoteFields.BIGBUYMONEY2];
            orderFlowDistributionData.Inflow.Medium = result[QuoteFields.BIGBUYMONEY3];
            orderFlowDistributionData.Inflow.Small = result[QuoteFields.BIGBUYMONEY4];
            orderFlowDistributionData.InflowAmount = orderFlowDistributionData.Inflow.ExtraLarge + orderFlowDistributionData.Inflow.Large + orderFlowDistributionData.Inflow.Medium + orderFlowDistributionData.Inflow.Small;
            orderFlowDistributionData.Outflow.ExtraLarge = result[QuoteFields.BIGSELLMONEY1];
            orderFlowDistributionData.Outflow.Large = result[QuoteFields.BIGSELLMONEY2];
            orderFlowDistributionData.Outflow.Medium = result[QuoteFields.BIGSELLMONEY3];
            orderFlowDistributionData.Outflow.Small = result[QuoteFields.BIGSELLMONEY4];
            orderFlowDistributionData.OutflowAmount = orderFlowDistributionData.Outflow.ExtraLarge + orderFlowDistributionData.Outflow.Large + orderFlowDistributionData.Outflow.Medium + orderFlowDistributionData.Outflow.Small;
            _lastOrderFlowDistributionData = orderFlowDistributionData;
            UpdateOrderFlowDistributionData();
        }

        /// <summary>
        /// Pushes that do not contain the current security are ignored.
        /// </summary>
        private void Dispatcher_ParseDataPushed(IPushWrapper<IRealtimeSubScribeData> job, IRealtimeSubScribeData rsp)
        {
            if (rsp.IsExists(_security))
            {
                Dictionary<QuoteField, double> resultDoubleValues = rsp.GetDoubleValues(_security, _quoteFields);
                DoParseResponse(resultDoubleValues);
            }
        }

        /// <summary>
        /// Rebuilds the pie slices, legend rows and header from _lastOrderFlowDistributionData;
        /// reports NoData instead when no complete snapshot exists yet.
        /// </summary>
        private void UpdateOrderFlowDistributionData()
        {
            if (_lastOrderFlowDistributionData == null)
            {
                UpdateStatus(DataStatus.NoData);
                return;
            }
            // Slice order runs outflow from extra large to small, then inflow from small to extra
            // large, so the two small slices sit side by side and the two extra-large slices meet
            // where the circle closes.
            var collection = new List<ValueTuple<string, double, string>>()
            {
                ("aipc_orderflow_distribution_xl_outflow", _lastOrderFlowDistributionData.Outflow.ExtraLarge, XLOutflowColorKey),
                ("aipc_orderflow_distribution_l_outflow", _lastOrderFlowDistributionData.Outflow.Large, LOutflowColorKey),
                ("aipc_orderflow_distribution_m_outflow", _lastOrderFlowDistributionData.Outflow.Medium, MOutflowColorKey),
                ("aipc_orderflow_distribution_s_outflow", _lastOrderFlowDistributionData.Outflow.Small, SOutflowColorKey),
                ("aipc_orderflow_distribution_s_inflow", _lastOrderFlowDistributionData.Inflow.Small, SInflowColorKey),
                ("aipc_orderflow_distribution_m_inflow", _lastOrderFlowDistributionData.Inflow.Medium, MInflowColorKey),
                ("aipc_orderflow_distribution_l_inflow", _lastOrderFlowDistributionData.Inflow.Large, LInflowColorKey),
                ("aipc_orderflow_distribution_xl_inflow", _lastOrderFlowDistributionData.Inflow.ExtraLarge, XLInflowColorKey)
            };
            // Item1 is a string resource key resolved through Theme.Strings, and Item3 is the
            // brush key; every slice is drawn exploded.
            var PrivotecPieItems = collection.Select(item => new PrivotecPieItem(Theme.Strings[item.Item1], item.Item2)
            {
                IsExploded = true,
                BrushKey = item.Item3
            }).ToList();

            // One row per size; inflow is on the left growing right-to-left and outflow is on the
            // right growing left-to-right, each in its own bucket colour.
            var barItems = new List<BidirectionalBarItemModel>()
            {
                CreateBidirectionalBarItemModel(_lastOrderFlowDistributionData.Inflow.ExtraLarge, "aipc_orderflow_distribution_xl_inflow", XLInflowColorKey, _lastOrderFlowDistributionData.Outflow.ExtraLarge ,"aipc_orderflow_distribution_xl_outflow", XLOutflowColorKey, "aipc_orderflow_distribution_xl"),
                CreateBidirectionalBarItemModel(_lastOrderFlowDistributionData.Inflow.Large, "aipc_orderflow_distribution_l_inflow", LInflowColorKey, _lastOrderFlowDistributionData.Outflow.Large ,"aipc_orderflow_distribution_l_outflow", LOutflowColorKey, "aipc_orderflow_distribution_l"),
                CreateBidirectionalBarItemModel(_lastOrderFlowDistributionData.Inflow.Medium, "aipc_orderflow_distribution_m_inflow", MInflowColorKey, _lastOrderFlowDistributionData.Outflow.Medium ,"aipc_orderflow_distribution_m_outflow", MOutflowColorKey, "aipc_orderflow_distribution_m"),
                CreateBidirectionalBarItemModel(_lastOrderFlowDistributionData.Inflow.Small, "aipc_orderflow_distribution_s_inflow", SInflowColorKey, _lastOrderFlowDistributionData.Outflow.Small ,"aipc_orderflow_distribution_s_outflow", SOutflowColorKey, "aipc_orderflow_distribution_s")
            };
            // The header reuses the large-bucket colours for both sides.
            var titleStyle = new ExtendedStyle()
            {
                LeftTitleColorKey = LInflowColorKey,
                LeftValueColorKey = LInflowColorKey,
                RightTitleColorKey = LOutflowColorKey,
                RightValueColorKey = LOutflowColorKey,
                IsShowTitle = true
            };
            var titleModel = new ExtendedModel()
            {
                LeftTitle = Theme.Strings["aipc_orderflow_distribution_inflow"],
                RightTitle = Theme.Strings["aipc_orderflow_distribution_outflow"],
                LeftValue = PrivotecHelper.GetUsUnit(_lastOrderFlowDistributionData.InflowAmount),
                RightValue = PrivotecHelper.GetUsUnit(_lastOrderFlowDistributionData.OutflowAmount)
            };

            // Posted asynchronously to the dispatcher, so the status may change only after the
            // chart updates below.
            UpdateStatus(DataStatus.Normal);
            PieChartLegendViewModel.AddRange(barItems);
            PieChartLegendViewModel.SetTitle(titleModel);
            PieChartLegendViewModel.SetTitleStyle(titleStyle);
            PieChartViewModel.UpdateSeries<PieSeries>(PrivotecPieItems, 0, "");
            PieChartViewModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Builds one legend row from an inflow value and an outflow value, labelling the row with
        /// the resource resolved from legendKey.
        /// </summary>
        private BidirectionalBarItemModel CreateBidirectionalBarItemModel(double leftBarData, string leftBarNameKey, string leftColorKey, double rightBarData, string rightBarNameKey, string rightColorKey, string legendKey)
        {
            return new BidirectionalBarItemModel()
            {
                LeftChartData = CreateBaseHorizontalBarItemModel(leftBarData, leftBarNameKey, leftColorKey, UI.BarDirection.RightToLeft),
                RightChartData = CreateBaseHorizontalBarItemModel(rightBarData, rightBarNameKey, rightColorKey, UI.BarDirection.LeftToRight),
                DataName = Theme.Strings[legendKey],
            };
        }

        /// <summary>
        /// Each side is a stack with a single segment, so its total equals barData; the value is
        /// formatted with GetUsUnit, and the hover tip comes from CreateHoverTips.
        /// </summary>
        private BaseHorizontalBarItemModel CreateBaseHorizontalBarItemModel(double barData, string barNameKey, string colorKey, UI.BarDirection direction)
        {
            return new BaseHorizontalBarItemModel()
            {
                StackedData = new List<HorizontalBarItemModel>()
                {
                    new HorizontalBarItemModel() {BarData = barData, BarName = Theme.Strings[barNameKey], BarColorKey = colorKey}
                },
                DisplayValue = PrivotecHelper.GetUsUnit(barData),
                LegendName = Theme.Strings[barNameKey],
                GetHoverTips = CreateHoverTips,
                FormatDisplayValue = PrivotecHelper.GetUsUnit,
                DisplayValueColor = colorKey,
                ShowCornerMiniWidth = 6,
                ItemStyle = {
                    IsShowTotalValue = true,
                    MinBarWidth = 4,
                    CornerRadius = 2,
                    Direction = direction
                }
            };
        }

        /// <summary>
        /// Builds a 180-wide tooltip with one line per bar segment, its name on the left and its
        /// formatted value on the right.
        /// </summary>
        private StackPanel CreateHoverTips(ZZ horizontalBarItem)
        {
            StackPanel stackPanel = new StackPanel()
            {
                Orientation = Orientation.Vertical,
                Width = 180,
                Margin = new Thickness(4),
            };
            foreach (var item in horizontalBarItem.BarDataList)
            {
                DockPanel dockPanel = new DockPanel()
                {
                    LastChildFill = false
                };

                TextBlock legend = new TextBlock()
                {
                    Text = item.BarName ?? ""
                };
                legend.SetForegroundKey(BrushKeys.C2);
                dockPanel.AddChild(legend, Dock.Left);

                TextBlock value = new TextBlock()
                {
                    Text = PrivotecHelper.GetUsUnit(item.BarData)
                };
                // Values on right-to-left bars (the inflow side here) use the rise brush; all
                // other bars use the fall brush.
                value.SetForegroundKey(horizontalBarItem.Direction == UI.BarDirection.RightToLeft ? BrushKeys.DataRise: BrushKeys.DataFall);
                dockPanel.AddChild(value, Dock.Right);
                stackPanel.Children.Add(dockPanel);
            }
            return stackPanel;
        }

        /// <summary>
        /// The request runs before subscribing, so the first snapshot comes from the request and
        /// later updates come from pushes.
        /// </summary>
        public override async void Start()
        {
            await RequestOrderFlowDistributionDataAsync();
            UnSubsribe();
            DoSubsribe();
        }

        /// <summary>
        /// Closes the subscription; the last snapshot and charts are kept.
        /// </summary>
        public override void Stop()
        {
            UnSubsribe();
        }

        /// <summary>
        /// Marshals the status change onto the UI dispatcher with BeginInvoke, so it can be called
        /// from background threads and returns before the property changes.
        /// </summary>
        public void UpdateStatus(DataStatus dataStatus)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                DataStatus = dataStatus;
            }));
        }
    }
}
