/*
 * Keeps a registry of WPF plugin windows created for a native host, keyed by window handle as int.
 * The host creates a widget from UTF-8 name or id pointers, receives the handle, then passes it
 * back to show, hide, change stock or sync linkage data on that window. A sync call with handle 0
 * instead carries a JSON global event, dispatched to holdings refresh, the SelfStockChanged event
 * or opening the Privotec UI. Every per-window call looks up the shared dictionary, so a handle
 * must come from a create call first.
 */
using Privotec.Context;
using Privotec.Core;
using Privotec.Table;
using Privotec.Util;
using Garvitia.NetCore.Engine.Base;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace UIPrefabApp
{
    public static class WidgetManager
    {
        /// <summary>
        /// Keyed by the window handle truncated to int, the same value the create methods return;
        /// entries are only added in this class.
        /// </summary>
        private static ConcurrentDictionary<int, PrivotecWidgetPluginWindow> _hwndToWindow = new ConcurrentDictionary<int, PrivotecWidgetPluginWindow>();

        /// <summary>
        /// Raised by RecvSelfStockChanged with a null sender.
        /// </summary>
        public static event SelfStockChangedEventHandler SelfStockChanged;

        public static int CreatePrivotecWidget(PrivotecWidgetBusinessType widgetType, nint szInstanceId, int length, nint parent, int width, int height)
        {
            // The caller passes a UTF-8 byte pointer plus byte length rather than a terminated
            // string.
            string id = Marshal.PtrToStringUTF8(szInstanceId, length);
            return CreatePluginWindow(widgetType, id, parent, width, height);
        }

        public static int CreatePrivotecWidgetWithName(nint name, int nameLength, nint szInstanceId, int length, nint parent, int width, int height)
        {
            string widgetName = Marshal.PtrToStringUTF8(name, nameLength);
            string id = Marshal.PtrToStringUTF8(szInstanceId, length);
            return CreatePluginWindow(widgetName, id, parent, width, height);
        }

        /// <summary>
        /// Makes the window borderless and hidden from the taskbar, creates its handle and
        /// registers it; returns 0 when window is null.
        /// </summary>
        public static int AttachInteropHelper(PrivotecWidgetPluginWindow window, nint parent, int width, int height)
        {
            IntPtr handle = IntPtr.Zero;
            if (window != null)
            {
                window.WindowStyle = WindowStyle.None;
                window.ShowInTaskbar = false;
                window.WindowState = WindowState.Normal;
                window.FontFamily = Privotec.UI.Theme.Fonts.DefaultFontFamily;

                var helper = new WindowInteropHelper(window);
                // EnsureHandle creates the native window without showing it, so a handle exists
                // before anything is displayed.
                if (IntPtr.Zero == helper.Handle)
                {
                    //分配窗口句柄
                    helper.EnsureHandle();
                    handle = helper.Handle;
                }

                window.UpdateLayout();
                // The handle is the lookup key for all later per-window calls, so registration
                // must follow handle creation.
                _hwndToWindow[(int)handle] = window;

                // Visibility is set both once content first renders and on the next dispatcher
                // pass.
                window.ContentRendered += (s, e) =>
                {
                    window.WindowState = WindowState.Normal;
                    window.Visibility = Visibility.Visible;

                };
                window.Dispatcher.BeginInvoke((Action)(() =>
                {
                    window.WindowState = WindowState.Normal;
                    window.Visibility = Visibility.Visible;
                }));
            }
            return (int)handle;
        }

        public static int CreatePluginWindow(string componentName, string instanceId, nint parent, int width, int height)
        {
            PrivotecWidgetPluginWindow pluginWindow = new PrivotecWidgetPluginWindow(componentName, instanceId);

            return AttachInteropHelper(pluginWindow, parent, width, height);
        }


        public static int CreatePluginWindow(PrivotecWidgetBusinessType widgetType, string instanceId, nint parent, int width, int height)
        {
            PrivotecWidgetPluginWindow pluginWindow = new PrivotecWidgetPluginWindow(widgetType, instanceId);

            return AttachInteropHelper(pluginWindow, parent, width, height);
        }

        /// <summary>
        /// Returns null for unknown handles, so the callers below then do nothing.
        /// </summary>
        public static PrivotecWidgetPluginWindow GetWindow(int handle)
        {
            if (_hwndToWindow.TryGetValue(handle, out PrivotecWidgetPluginWindow window))
            {
                return window;
            }
            return null;
        }

        public static void ShowWindow(int handle)
        {
            // Show comes before Start here, as Hide comes before Stop below.
            GetWindow(handle)?.Show();
            GetWindow(handle)?.Start();
        }

        public static void HideWindow(int handle)
        {
            GetWindow(handle)?.Hide();
            GetWindow(handle)?.Stop();
        }

        public static void StockChange(int handle, nint stock, int length)
        {
            GetWindow(handle)?.StockChange(stock, length);
        }

        public static void SyncLinkageData(int handle, nint data, int length)
        {
            if (handle == 0)
            {
                /// 全局同 - 自选/持仓的变化
                RecvSyncGlobalEvent(data, length);
                return;
            }

            var window = GetWindow(handle);
            if (window != null)
            {
                window.SyncLinkageData(data, length);
            }
        }

        /// <summary>
        /// Decodes an envelope whose Data string is itself JSON with a method name, then matches
        /// that name exactly, spelling included; for example an inner
        /// {"method":"SelfStockChaneged"} raises SelfStockChanged. Empty input is ignored.
        /// </summary>
        public static void RecvSyncGlobalEvent(nint data, int length)
        {
            string json = Marshal.PtrToStringUTF8(data, length);
            if (!String.IsNullOrEmpty(json))
            {
                var message = JsonSerializer.Deserialize<MessageData>(json);
                if (message != null)
                {
                    var body = JsonSerializer.Deserialize<GlobalEventData>(message.Data);
                    if (body?.method == "HoldStockChaneged")
                    {
                        Singleton<HoldStockManager>.GetInstance().RecvHoldStockChaneged();
                    }

                    if (body?.method == "SelfStockChaneged")
                    {
                        RecvSelfStockChanged();
                    }

                    if (body?.method == "OpenPrivotecUI")
                    {
                        PrivotecUICommand command = new PrivotecUICommand();
                        command.Excute(true); 
                    }
                }
            }
        }

        public static void RecvSelfStockChanged()
        {
            // Empty lists: subscribers learn only that the watchlist changed, not which
            // securities.
            var eventArgs = new SelfStockChangedEventArgs
            {
                Added = new List<Security>(),
                Removed = new List<Security>(),
            };
            SelfStockChanged?.Invoke(null, eventArgs);
        }

        /// <summary>
        /// Only the method field is read from the inner payload; System.Text.Json skips other
        /// properties by default.
        /// </summary>
        internal class GlobalEventData
        {
            [JsonPropertyName("method")]
            public string method { get; set; }
        }
    }
}
