using System;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using PrefabComponent.Base;
using PrefabComponent.Plugin;
using PrefabComponent.Plugin.Interface;
using Privotec.Core;
using UIPrefabApp.Widget;

namespace UIPrefabApp
{
    /// <summary>
    /// The window of one widget: a business widget (its controller) or a panel made by the plug-in
    /// creator whose PluginID is the component name. Forwards the host's Start, Stop, stock
    /// change and linkage data.
    /// </summary>
    public class PrivotecWidgetPluginWindow : Window
    {
        /// <summary>
        /// The panels of all widget windows form one group (the host names none): a theme chosen
        /// in one window reaches the panels of the others, and so does a stock change.
        /// </summary>
        private static readonly PrefabPluginMessageCenter _messageCenter = new PrefabPluginMessageCenter();

        private readonly PrivotecWidgetBusinessType? _widgetType;
        private readonly string _instanceId;
        private WidgetController _controller;
        private PluginBase _plugin;
        private BaseViewModel _viewModel;

        /// <summary>
        /// The controller is made when the window gets its handle (EnsureHandle in WidgetManager),
        /// so that it sends the handle the host knows the window by.
        /// </summary>
        public PrivotecWidgetPluginWindow(PrivotecWidgetBusinessType widgetType, string instanceId)
        {
            _widgetType = widgetType;
            _instanceId = instanceId;
        }

        /// <summary>
        /// An unknown name gives an empty window.
        /// </summary>
        public PrivotecWidgetPluginWindow(string componentName, string instanceId)
        {
            _instanceId = instanceId;
            var creator = PluginCreatorLookup.Current.Find(componentName);
            if (creator == null)
            {
                Privotec.Core.Protocols.Logger.Error("PrivotecWidgetPluginWindow: no plug-in creator for " + componentName);
                return;
            }
            var setting = new PrefabPluginSetting();
            if (!string.IsNullOrEmpty(AppMain.g_host_user_dir))
            {
                setting.TryLoad(Path.Combine(AppMain.g_host_user_dir, "PluginSettings", componentName, $"Settings.{componentName}.{instanceId}.xml"));
            }
            var size = (Size)creator.GetType().GetProperty("DefaultSize").GetValue(creator);
            Width = size.Width;
            Height = size.Height;
            // CreatePlugin also runs InitPluginComponent.
            _plugin = (PluginBase)creator.GetType().GetMethod("CreatePlugin").Invoke(creator, new object[] { setting, new PrefabPluginMenu(), _messageCenter });
            Content = _plugin.PluginContent;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            if (_widgetType == PrivotecWidgetBusinessType.IndexTree)
            {
                Content = IndexTreeWidget.Create();
                _viewModel = (Content as FrameworkElement)?.DataContext as BaseViewModel;
            }
            else if (_widgetType.HasValue)
            {
                var type = typeof(WidgetController).Assembly.GetType(typeof(WidgetController).Namespace + "." + _widgetType.Value + "Controller");
                if (type == null)
                {
                    Privotec.Core.Protocols.Logger.Error("PrivotecWidgetPluginWindow: no controller for " + _widgetType.Value);
                    return;
                }
                _controller = (WidgetController)Activator.CreateInstance(type, new WindowInteropHelper(this).Handle, _instanceId);
                Content = _controller.Create(AppMain.g_app_theme);
            }
        }

        public void Start()
        {
            _controller?.Start();
            _viewModel?.Start();
            (_plugin as IDataFeedControl)?.StartDataFeed();
        }

        public void Stop()
        {
            _controller?.Stop();
            _viewModel?.Stop();
            (_plugin as IDataFeedControl)?.StopDataFeed();
        }

        /// <summary>
        /// A controller reads the stock itself; the panels get it as a CastSecurityMessage.
        /// </summary>
        public void StockChange(nint stock, int length)
        {
            _controller?.StockChange(stock, length);
            var security = StockChangeReader.Read(stock, length);
            if (_plugin != null && !Security.IsNullOrBad(security))
            {
                _messageCenter.CastMessageToGroup(new CastSecurityMessage(security));
            }
        }

        public void SyncLinkageData(nint data, int length)
        {
            _controller?.SyncLinkageData(data, length);
        }
    }
}
