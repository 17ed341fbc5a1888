/*
 * Feeds a stock-detail view model from two inputs: the host's stock change, decoded by
 * StockChangeReader, and the "selectblocktypeinfo" message that BlockStockController emits. Both
 * inputs set Security, but only the linkage message also sets the block-type Info. Create must run
 * before the other members, since only Create creates _viewModel.
 */
using Privotec.Core;
using Garvitia.NetCore.Engine.Base;
using PrefabComponent.Business.HotTheme.DataModel;
using PrefabComponent.Business.HotTheme.ViewModel;
using PrefabComponent.Business.HotTheme.View;
using System;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows;

namespace UIPrefabApp.Widget
{
    /// <summary>
    /// Hosts the stock-detail panel, which is filled from the host's stock change and from
    /// "selectblocktypeinfo" messages sent by the sector-stock widget.
    /// </summary>
    internal class StockDetailController : WidgetController
    {
        private StockDetailViewModel _viewModel;
        public StockDetailController(IntPtr handler, string instanceId) : base(handler, instanceId)
        {

        }

        public override UIElement Create(string theme)
        {
            var setting = new PrefabPluginSetting();
            _viewModel = new StockDetailViewModel(setting, null, null);
            var view = new StockDetailView();
            view.DataContext = _viewModel;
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
        public override void StockChange(IntPtr stockinfo, int nsize)
        {
            // The pointer and nsize go straight to StockChangeReader, and the decoded security
            // replaces the current one.
            _viewModel.Security = StockChangeReader.Read(stockinfo, nsize);
        }

        public override void SyncLinkageData(IntPtr data, int nsize)
        {
            string str = Marshal.PtrToStringUTF8(data, nsize);
            if (!string.IsNullOrEmpty(str))
            {
                var d = JsonSerializer.Deserialize<MessageData>(str);
                if (d != null)
                {
                    var x = JsonSerializer.Deserialize<HotThemeData>(d.Data);
                    // Key, Value and Id map back onto AttributeKey, AttributeValue and IndexId,
                    // reversing what BlockStockController.StockDetailChanged wrote. Other methods
                    // are ignored.
                    if (x != null&&x.Method== "selectblocktypeinfo")
                    {
                        var info = new StockBlockTypeInfo()
                        {
                            AttributeKey = x.Key,
                            AttributeValue = x.Value,
                            IndexId = x.Id
                        };
                        _viewModel.Info = info;

                        // Info is assigned before Security. Data, the security's string form from
                        // the sender, is parsed back with Security.FromString.
                        _viewModel.Security=Security.FromString(x.Data);
                    }

                }

            }

        }


    }
}
