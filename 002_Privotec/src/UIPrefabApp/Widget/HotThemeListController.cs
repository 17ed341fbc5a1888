/*
 * Hosts the theme event list and acts as the source of theme selection for linked widgets. Each
 * theme the view model reports is published as a "selectthemechange" message on
 * "componentlinkage". BlockEventController and BlockStockController pick that message up in their
 * SyncLinkageData. The list itself ignores both host stock changes and incoming linkage data.
 */
using Garvitia.NetCore.Engine.Base;
using PrefabComponent.Business.ThemeEventList.ViewModel;
using PrefabComponent.Business.ThemeEventList.View;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Windows;

namespace UIPrefabApp.Widget
{
    internal class HotThemeListController : WidgetController
    {
        private ThemeEventListViewModel _viewModel;
        public HotThemeListController(IntPtr handler, string instanceId) : base(handler, instanceId) 
        {

        }

        public override UIElement Create(string theme)
        {
            var setting = new PrefabPluginSetting();
            _viewModel = new ThemeEventListViewModel(setting, null, null);
            _viewModel.ThemeChanged += OnChangeTheme;
            var view = new ThemeEventListView();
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
        public void OnChangeTheme(string ThemeName)
        {
            // Data is the theme name exactly as given, and the JSON string becomes the "data"
            // entry next to this widget's handle.
            string message = JsonSerializer.Serialize(new { Method = "selectthemechange", Data = ThemeName });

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


        }


    }
}
