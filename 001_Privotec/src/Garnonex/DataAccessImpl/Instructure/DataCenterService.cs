/*
 * Bridges managed callers to native functions registered as callbacks. Each callback takes a
 * request id and a pointer to a pinned, zero-terminated UTF-8 string. InvokeRequest and InvokeHttp
 * first record a DataRequest under its id, then call the function. They wait up to _timeout ms for
 * OnRequestResponse or OnHttpResponse to deliver JSON under the same id, then remove the entry.
 * Push traffic is one-way: InvokePush sends without waiting, and OnPushResponse routes incoming
 * JSON to the PushJob registered under the id. The Register methods must run before any invoke;
 * otherwise nothing is sent and requests simply wait out the timeout.
 */
using Privotec.Core.Interfaces.Interface.Models;
using Privotec.Core.Interfaces.Response;
using Garvitia.DataAccess.Impl;
using Garvitia.DataAccess.Impl.APIs.Realtime;
using Garnonex.DataAccessImpl.Instructure.request;
using Garnonex.DataAccessImpl.Instructure.Subscribe;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Garnonex.DataAccessImpl.Instructure
{
    public class DataCenterService
    {
        #region 静态成员
        /// <summary>
        /// Lazy's default mode is thread-safe, so only one instance is ever built.
        /// </summary>
        static readonly Lazy<DataCenterService> _internal = new Lazy<DataCenterService>(() =>
        {
            return new DataCenterService();
        });
        #endregion
        private Action<long, IntPtr> _requestFunc;
        private Action<long, IntPtr> _pushFunc;
        private Action<long, IntPtr> _httpRequestFunc;

        /// <summary>
        /// Keyed by request id so that a response callback can find its waiting request.
        /// </summary>
        private ConcurrentDictionary<long, DataRequest> ActiveRequests { get; } = new ConcurrentDictionary<long, DataRequest>();
        /// <summary>
        /// Keyed by PushJob.InstanceId. OnPushResponse looks jobs up here.
        /// </summary>
        internal IDictionary<long, PushJob> PushJobs { get; } = new ConcurrentDictionary<long, PushJob>();

        /// <summary>
        /// In milliseconds. Applies to InvokeRequest and InvokeHttp; pushes never wait.
        /// </summary>
        private int _timeout = 3000; // 推送数据单独考虑

        /// <summary>
        /// Maps a data interface type to its subscription parser. Only IRealtimeSubScribeData is
        /// registered.
        /// </summary>
        static readonly Dictionary<Type, object> parsers;

        static DataCenterService()
        {
            parsers = new Dictionary<Type, object>();
            parsers.Add(typeof(IRealtimeSubScribeData), new RealtimeSubcribeOperation());
        }

        public static DataCenterService Instance
        {
            get
            {
                return _internal.Value;
            }
        }

        public void Debug(string info)
        {
            Console.WriteLine(info);
        }

        /// <summary>
        /// Returns null for any type without a registered parser.
        /// </summary>
        public IHevinSubscibeOperation<T> GetParser<T>() where T : class
        {
            if (parsers.ContainsKey(typeof(T)))
            {
                return (IHevinSubscibeOperation<T>)parsers[typeof(T)];
            }
            return null;
        }

        public void Register(Action<long, IntPtr> requestFunc)
        {
            _requestFunc = requestFunc;
        }

        public void RegisterPush(Action<long, IntPtr> pushFunc)
        {
            _pushFunc = pushFunc;
        }

        public void RegisterHttp(Action<long, IntPtr> requestFunc)
        {
            _httpRequestFunc = requestFunc;
        }

        public async Task<IResponse> InvokeRequest(string reqeustParameters)
        {
            DataRequest requestInfo = new DataRequest(reqeustParameters);
            ActiveRequests.TryAdd(requestInfo.InstanceId, requestInfo);
            using PinnedBytes requestString = new PinnedBytes(reqeustParameters, Encoding.UTF8, true);

            // Without a registered function this is skipped, and the wait below ends by timeout.
            _requestFunc?.Invoke(requestInfo.InstanceId, requestString.GetSourcePtr(0));

            // The result of the wait is ignored. After a timeout, DataResponse is still null and
            // null is returned.
            await requestInfo.ResponsedEvent.WaitAsync(_timeout);
            // Removing the entry makes a late reply find nothing in OnRequestResponse, so it is
            // dropped.
            ActiveRequests.TryRemove(requestInfo.InstanceId, out var removedRequest);
            removedRequest.ResponsedEvent.Dispose();
            return requestInfo.DataResponse;
        }

        internal bool InvokePush(string requestParameters)
        {
            DataRequest requestInfo = new DataRequest(requestParameters); // 后寄值没用的
            ActiveRequests.TryAdd(requestInfo.InstanceId, requestInfo);
            using PinnedBytes requestString = new PinnedBytes(requestParameters, Encoding.UTF8, true);

            // The string is unpinned as soon as this method returns. The push function must
            // therefore read or copy it during the call.
            _pushFunc?.Invoke(requestInfo.InstanceId, requestString.GetSourcePtr(0));
            return true;
        }

        internal async Task<DataResponse> InvokeHttp(long reqId, string requestParameters)
        {
            // Uses the caller's id instead of a new one. The native side must answer under that
            // id.
            DataRequest requestInfo = new DataRequest(requestParameters, reqId);
            ActiveRequests.TryAdd(requestInfo.InstanceId, requestInfo);
            using PinnedBytes requestString = new PinnedBytes(requestParameters, Encoding.UTF8, true);

            _httpRequestFunc?.Invoke(requestInfo.InstanceId, requestString.GetSourcePtr(0));

            await requestInfo.ResponsedEvent.WaitAsync(_timeout);
            ActiveRequests.TryRemove(requestInfo.InstanceId, out var removedRequest);
            removedRequest.ResponsedEvent.Dispose();
            return requestInfo.DataResponse;
        }
        /// <summary>
        /// length is a byte count. A reply for an unknown id, such as one that already timed out,
        /// is ignored.
        /// </summary>
        public void OnRequestResponse(long reqId, IntPtr data, int length)
        {
            if (ActiveRequests.TryGetValue(reqId, out DataRequest requestInfo))
            {
                string json = Marshal.PtrToStringUTF8(data, length);
                DataResponse response = new DataResponse() { JSonString = json };
                requestInfo.OnResponse(response);
            }
        }

        /// <summary>
        /// The int id is widened to long for the lookup. With no job under it, the message is
        /// decoded and discarded.
        /// </summary>
        public void OnPushResponse(int instanceId, IntPtr data, int length)
        {
            string json = Marshal.PtrToStringUTF8(data, length);

            if (PushJobs.TryGetValue(instanceId, out var job))
            {
                job.Execute(json);
            }
        }

        public void OnHttpResponse(int instanceId, IntPtr data, int length)
        {
            if (ActiveRequests.TryGetValue(instanceId, out DataRequest requestInfo))
            {
                string json = Marshal.PtrToStringUTF8(data, length);
                DataResponse response = new DataResponse() { JSonString = json };
                requestInfo.OnResponse(response);
            }

        }

        internal void AddPushJob(PushJob pushJobj)
        {
            // TryAdd leaves an existing entry in place. PushJob ids come from an increment, so
            // they do not collide.
            PushJobs.TryAdd(pushJobj.InstanceId, pushJobj);
        }

        /// <summary>
        /// The job is unregistered locally first, so later pushes are dropped. Then an unsubscribe
        /// message for the same id is sent through the push function.
        /// </summary>
        internal void RemovePushJob(PushJob pushJobj)
        {
            PushJobs.Remove(pushJobj.InstanceId, out var removedJob);
            UnsubscribeInfo unsubscribeInfo = new UnsubscribeInfo() { InstanceId = pushJobj.InstanceId };

            InvokePush(JsonSerializer.Serialize(unsubscribeInfo));
        }
    }
}
