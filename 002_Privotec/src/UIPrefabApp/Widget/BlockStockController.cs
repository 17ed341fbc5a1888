/*
 * Hosts the hot-theme sector-stock table and relays its user actions to other widgets and to the
 * host. Create subscribes seven view-model events. Each handler raises either "componentlinkage",
 * with a small JSON payload as the "data" entry, or "switchcode", with market and code as separate
 * entries, and every handler tags the event with this widget's handle. Incoming linkage data is
 * checked only for "selectthemechange", whose theme name goes to OnThemeChanged. Start and Stop
 * forward to the view model created in Create, so Create must come first.
 */
using Privotec.Core;
using Garvitia.NetCore.Engine.Base;
using PrefabComponent.Business.HotTheme.DataModel;
using PrefabComponent.Business.HotTheme.ViewModel;
using PrefabComponent.Business.HotTheme.View;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows;

namespace UIPrefabApp.Widget
{
    internal class BlockStockController : WidgetController
    {
        private HotThemeBlockStockViewModel _viewModel;
        public BlockStockController(IntPtr handler, string instanceId) : base(handler, instanceId)
        {

        }

        public override UIElement Create(string theme)
        {
            var setting = new PrefabPluginSetting();
            _viewModel = new HotThemeBlockStockViewModel(setting, null, null);
            _viewModel.TableSelectionChanged += OnChangeStock;
            var view = new HotThemeBlockStockView();
            view.DataContext = _viewModel;
            _viewModel.StockDetailChanged += StockDetailChanged;
            _viewModel.OnJumpByEtfUrlOpen += OnJumpByEtfUrlOpen;
            _viewModel.OnOpenTopicSketch += OnOpenTopicSketch;
            _viewModel.OnTopicSketchChanged += OnTopicSketchChanged;
            _viewModel.OnSecurityClick += OnSecurityClick;
            _viewModel.OnByEtf += OnByEtf;
            _viewModel.Start();
            return view;
        }

        public override void Start()
        {
            _viewModel.Start();
        }
        public override void Stop()
        {
            _viewModel.Stop();
        }
        /// <summary>
        /// Stock changes from the host are ignored by this widget.
        /// </summary>
        public override void StockChange(IntPtr stockinfo, int nsize)
        {

        }

        /// <summary>
        /// Fired when a row's sector detail changes. The message carries Data, Market, Code, Key,
        /// Value and Id, and StockDetailController reads Key, Value, Id and Data back into a
        /// StockBlockTypeInfo and a Security.
        /// </summary>
        private void StockDetailChanged(StockBlockTypeInfo info, Security security)
        {
            // A null market id becomes an empty string rather than a JSON null.
            var message=JsonSerializer.Serialize(new
            {
                Method = "selectblocktypeinfo",
                Data = security.ToString(),
                Market = security.Market.OldIdOrNewMarket ?? "",
                Code = security.Code.ToString(),
                Key = info.AttributeKey,
                Value = info.AttributeValue,
                Id = info.IndexId
            });
            AppMain.Services.EventService.InvokeEvnet("componentlinkage", new Dictionary<string, object>()
            {
                {"widget_handle",Handler.ToString() ?? "" },
                {"data",message }

            });
        }

        private void OnSecurityClick(Security security)
        {
            // Null or bad securities are dropped; otherwise the host is asked to switch to the
            // security's market and code.
            if (!Security.IsNullOrBad(security))
            {
                AppMain.Services.EventService.InvokeEvnet("switchcode", new Dictionary<string, object>
                {
                    { "widget_handle", Handler.ToString() ?? "" },
                    { "market", security.Market.OldIdOrNewMarket ?? "" },
                    { "code", security.Code.ToString()! }
                });
            }
        }

        /// <summary>
        /// Publishes the selected row's security under "selectcodechange". It uses the same Data,
        /// Market and Code shape as StockDetailChanged, without the block fields.
        /// </summary>
        public void OnChangeStock(Security security)
        {
            string message = JsonSerializer.Serialize(new
            {
                Method = "selectcodechange",
                Data = security.ToString(),
                Market = security.Market.OldIdOrNewMarket ?? "",
                Code = security.Code.ToString()
            });

            AppMain.Services.EventService.InvokeEvnet("componentlinkage", new Dictionary<string, object>()
            {
                {"widget_handle",Handler.ToString() ?? "" },
                {"data",message }

            });
        }
        private void OnByEtf(Security security)
        {
            if (Security.IsNullOrBad(security)) { return; }
            // Only market and code are sent for "opentrade"; the security's full string form is
            // not included.
            var message = JsonSerializer.Serialize(new { Method = "opentrade", Market = security.Market.OldIdOrNewMarket ?? "", Code = security.Code.ToString() });
            AppMain.Services.EventService.InvokeEvnet("componentlinkage", new Dictionary<string, object>
            {
                { "widget_handle", Handler.ToString() ?? "" },
                {"data",message },
            });
        }
        private void OnJumpByEtfUrlOpen(Security security)
        {
            // Sends the same "switchcode" payload as OnSecurityClick, so the ETF link jump and a
            // security click lead the host to the same switch.
            if (!Security.IsNullOrBad(security))
            {
                AppMain.Services.EventService.InvokeEvnet("switchcode", new Dictionary<string, object>
                {
                    { "widget_handle", Handler.ToString() ?? "" },
                    { "market", security.Market.OldIdOrNewMarket ?? "" },
                    { "code", security.Code.ToString()! }
                });
            }
        }
        private void OnOpenTopicSketch(string strUrl)
        {
            // Null or empty URLs send nothing. OnTopicSketchChanged uses the same guard and
            // differs only in the method name "topicsketchchanged".
            if (!string.IsNullOrEmpty(strUrl))
            {
                var message = JsonSerializer.Serialize(new { Method = "opentopicsketch", Data = strUrl });

                AppMain.Services.EventService.InvokeEvnet("componentlinkage", new Dictionary<string, object>
                {
                    { "widget_handle", Handler.ToString() ?? "" },
                    {"data",message }
                });
            }
        }
        private void OnTopicSketchChanged(string strUrl)
        {
            if (!string.IsNullOrEmpty(strUrl))
            {
                var message = JsonSerializer.Serialize(new { Method = "topicsketchchanged", Data = strUrl });
                AppMain.Services.EventService.InvokeEvnet("componentlinkage", new Dictionary<string, object>
                {
                    {"widget_handle",Handler.ToString() ?? "" },
                    {"data",message }
                });
            }
        }

        public override void SyncLinkageData(IntPtr data, int nsize)
        {
            // Decoded the same way as in the other controllers: nsize UTF-8 bytes, then an outer
            // MessageData, then its Data string parsed as HotThemeData.
            string str = Marshal.PtrToStringUTF8(data, nsize);
            if (!string.IsNullOrEmpty(str))
            {
                var d = JsonSerializer.Deserialize<MessageData>(str);
                if (d != null)
                {
                    var x = JsonSerializer.Deserialize<HotThemeData>(d.Data);
                    // Any other inner method, including this widget's own "selectcodechange", is
                    // ignored here.
                    if (x != null && x.Method == "selectthemechange")
                    {
                        _viewModel.OnThemeChanged(x.Data);
                    }

                }

            }

        }



    }
}
