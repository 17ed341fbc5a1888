/*
 * Declares a utility service that registers an IntPtr callback and accepts keyed calls, plus a
 * holder exposing it.
 */
using System;
using System.Collections.Generic;

namespace WpfControl.UtilService
{
    public interface IUtilService
    {
        void RegesterUtilCallBack(Action<IntPtr> callback);
        void Invoke(string Key, Dictionary<string, object>? parameters);
    }

    public interface IUtilServicesHolder
    {
        IUtilService UtilService { get; }
    }
}
