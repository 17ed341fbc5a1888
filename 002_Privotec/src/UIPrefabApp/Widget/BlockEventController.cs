/*
 * Wraps the block-event panel as a host widget. Create builds and binds the view model and view,
 * then turns each non-null click the panel reports into an "openurl" message on the host's
 * "componentlinkage" event. In the other direction, linkage data from the host is decoded, and a
 * "selectthemechange" message changes the panel's theme. Create must run before Start, Stop or
 * SyncLinkageData, because _viewModel is only assigned there.
 */
using Garvitia.NetCore.Engine.Base;
using PrefabComponent.Business.BlockEvent.Model;
using PrefabComponent.Business.BlockEvent.View;
using PrefabComponent.Business.BlockEvent.ViewModel;
using PrefabComponent.Business.HotTheme.DataModel;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows;

namespace UIPrefabApp.Widget
{
    internal class BlockEventController : WidgetController
    {
        private BlockEventViewModel _viewModel;
        public BlockEventController(IntPtr handler, string instanceId) : base(handler, instanceId)
        {

        }

        public override UIElement Create(string theme)
        {
            var setting = new PrefabPluginSetting();
            _viewModel = new BlockEventViewModel(setting, null, null);
            var view = new BlockEventView();
            view.DataContext = _viewModel;
            _viewModel.EventClicked += EventClicked;
            // The view model is started here, so the panel is live as soon as it is returned,
            // before the host calls Start.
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

        private void EventClicked(BlockEventClickArgs obj)
        {
            // A null click argument sends nothing.
            if(obj==null)
            {
                return;
            }
            // The URL travels inside a JSON string, which is itself one value of the event's
            // dictionary, next to the handle of the widget that raised it.
            string message = JsonSerializer.Serialize(new { Method = "openurl", Data = obj.Url });

            AppMain.Services.EventService.InvokeEvnet("componentlinkage", new Dictionary<string, object>()
            {
                {"widget_handle",Handler.ToString() ?? "" },
                {"data",message }

            });
        }

        public override void StockChange(IntPtr stockinfo, int nsize)
        {

        }

        public override void SyncLinkageData(IntPtr data, int nsize)
        {
            string str = Marshal.PtrToStringUTF8(data, nsize);
            if (!string.IsNullOrEmpty(str))
            {
                var d = JsonSerializer.Deserialize<MessageData>(str);
                if (d != null)
                {
                    // The payload is JSON inside JSON: the outer message's Data string is parsed
                    // again, and only the "selectthemechange" method that HotThemeListController
                    // sends is acted on. For example, inner Data "X" sets ThemeName to "X".
                    var x = JsonSerializer.Deserialize<HotThemeData>(d.Data);
                    if (x != null && x.Method == "selectthemechange")
                    {
                        _viewModel.ThemeName = x.Data;
                    }

                }

            }

        }
    }
}
