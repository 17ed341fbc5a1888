using System;
using System.Collections.Generic;

namespace WpfControl.Service
{
    /// <summary>
    /// Bridges the host and a component: callbacks receive a window handle, events are invoked by
    /// key.
    /// </summary>
    public interface IEventService
    {
        /// <summary>
        /// 注册组件事件回调
        /// </summary>
        /// <param name="callback">返回组件窗口的指针</param>
        void RegesterEventCallBack(Action<IntPtr> callback);

        /// <summary>
        /// 调用组件内部定义的事件
        /// </summary>
        void InvokeEvnet(string Key, Dictionary<string?, dynamic?>? parameters);
    }

    /// <summary>
    /// 事件处理接口
    /// </summary>
    public interface IServicesHolder
    {
        /// <summary>
        /// Exposes the event service for components to use.
        /// </summary>
        IEventService EventService { get; }
    }
}
