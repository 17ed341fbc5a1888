using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.Json;
using Garnonex.DataAccessImpl.Instructure;
using Stubs.Host;
using Xunit;

// DataCenterService is one instance per process: the tests that play the host run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Privotec.Tests
{
    /// <summary>
    /// Plays the host: registers the DataCenterService callbacks, keeps what the library sent and
    /// answers each request and HTTP message with the test's own reply (null: no reply).
    /// </summary>
    internal sealed class TestHost
    {
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        public ConcurrentQueue<string> Pushes { get; } = new ConcurrentQueue<string>();

        public ConcurrentQueue<string> HttpRequests { get; } = new ConcurrentQueue<string>();

        /// <summary>
        /// The library's watch list (SelfStockManager) listens to WidgetManager, which loads WPF:
        /// the tests are served one that holds nothing (an instance is served before a resolver).
        /// </summary>
        [ModuleInitializer]
        internal static void ServeEmptyWatchList()
        {
            Product.Voyager.PrivotecInterfaceFactory.GetInstance().AddInterfaceInstance(DispatchProxy.Create<Privotec.Context.ISelfStockManager, EmptyWatchList>());
        }

        public class EmptyWatchList : DispatchProxy
        {
            protected override object Invoke(MethodInfo method, object[] args)
            {
                return method.ReturnType == typeof(bool) ? false : null;
            }
        }

        public TestHost(Func<string, string> onRequest = null, Func<string, string> onHttp = null)
        {
            var service = DataCenterService.Instance;
            service.Register((id, ptr) => Answer(id, ptr, Requests, onRequest, service.OnRequestResponse));
            service.RegisterHttp((id, ptr) => Answer(id, ptr, HttpRequests, onHttp, (i, p, l) => service.OnHttpResponse((int)i, p, l)));
            service.RegisterPush((id, ptr) => Pushes.Enqueue(Marshal.PtrToStringUTF8(ptr)));
        }

        /// <summary>
        /// Delivers a push message to the subscription with this instance id.
        /// </summary>
        public static void Push(long instanceId, string json)
        {
            TerminalHost.Deliver(json, (ptr, length) => DataCenterService.Instance.OnPushResponse((int)instanceId, ptr, length));
        }

        /// <summary>
        /// A message the library sent, read as JSON.
        /// </summary>
        public static JsonElement Sent(string json)
        {
            return JsonDocument.Parse(json).RootElement;
        }

        /// <summary>
        /// The method of a request or push message the library sent.
        /// </summary>
        public static string Method(string json)
        {
            return Sent(json).GetProperty("method").GetString();
        }

        /// <summary>
        /// The address of an HTTP message the library sent.
        /// </summary>
        public static string Uri(string json)
        {
            return Sent(json).GetProperty("uri").GetString();
        }

        /// <summary>
        /// An HTTP reply as the host sends it, carrying this body.
        /// </summary>
        public static string HttpReply(string body)
        {
            return JsonSerializer.Serialize(new { httpcode = 200, httpdata = body });
        }

        private static void Answer(long id, IntPtr ptr, ConcurrentQueue<string> sent, Func<string, string> responder, Action<long, IntPtr, int> reply)
        {
            var json = Marshal.PtrToStringUTF8(ptr);
            sent.Enqueue(json);
            var answer = responder?.Invoke(json);
            if (answer != null)
            {
                TerminalHost.Deliver(answer, (p, length) => reply(id, p, length));
            }
        }
    }
}
