using System;
using System.Windows;

namespace UIPrefabApp.Widget
{
    /// <summary>
    /// The base of a business widget: builds its view and view model, starts and stops the data
    /// and takes the host's stock changes and linkage data.
    /// </summary>
    internal abstract class WidgetController
    {
        /// <param name="handler">The window handle that WidgetManager registers; the host routes
        /// linkage data back to it ("widget_handle").</param>
        protected WidgetController(IntPtr handler, string instanceId)
        {
            Handler = handler;
        }

        public IntPtr Handler { get; }

        /// <summary>
        /// Builds the view for the window's content.
        /// </summary>
        public abstract UIElement Create(string theme);

        public abstract void Start();

        public abstract void Stop();

        /// <summary>
        /// The host's stock change: UTF-8 JSON {"market","code"}.
        /// </summary>
        public abstract void StockChange(IntPtr stockinfo, int nsize);

        public abstract void SyncLinkageData(IntPtr data, int nsize);
    }
}
