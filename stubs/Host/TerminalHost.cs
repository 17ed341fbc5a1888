// Stand-in for the terminal (the host program) that loads the library. It is no part of the
// product: it plays the host's side of the data centre so that the library runs outside the
// terminal. It answers the request, push and HTTP messages of DataCenterService from a small
// quotes data file (quotes.json) and prints the events and util calls that the library sends.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace Stubs.Host
{
    /// <summary>
    /// Answers the library's messages as the terminal would. The library's DataCenterService
    /// callbacks are given OnRequest, OnPush and OnHttp; the replies go back through the three
    /// delegates (DataCenterService.OnRequestResponse, OnPushResponse and OnHttpResponse).
    /// </summary>
    public sealed class TerminalHost : IDisposable
    {
        private readonly List<JsonObject> _quotes;
        private readonly JsonObject _data;
        private readonly Action<long, IntPtr, int> _requestReply;
        private readonly Action<int, IntPtr, int> _pushReply;
        private readonly Action<int, IntPtr, int> _httpReply;
        private readonly ConcurrentDictionary<long, JsonObject> _subscriptions = new ConcurrentDictionary<long, JsonObject>();
        private readonly HashSet<string> _selfStocks = new HashSet<string>();
        private readonly Timer _pushTimer;
        private readonly HttpClient _http = new HttpClient();
        private readonly string _httpBase;

        /// <param name="quotesFile">The data file: quotes (market, code, name, values by data id),
        /// hold stocks and custom blocks.</param>
        /// <param name="httpBase">Where HTTP messages go instead of their own scheme and host (for
        /// example http://127.0.0.1:5000); null sends them to their own URI.</param>
        public TerminalHost(string quotesFile, Action<long, IntPtr, int> requestReply, Action<int, IntPtr, int> pushReply, Action<int, IntPtr, int> httpReply, string httpBase)
        {
            _data = JsonNode.Parse(File.ReadAllText(quotesFile)).AsObject();
            _quotes = _data["quotes"].AsArray().Select(q => q.AsObject()).ToList();
            _requestReply = requestReply;
            _pushReply = pushReply;
            _httpReply = httpReply;
            _httpBase = httpBase;
            _pushTimer = new Timer(_ => PushAll(), null, 3000, 3000);
        }

        public void OnRequest(long id, IntPtr message)
        {
            var reply = Answer(JsonNode.Parse(Read(message)).AsObject());
            if (reply != null)
            {
                Deliver(reply.ToJsonString(), (ptr, length) => _requestReply(id, ptr, length));
            }
        }

        /// <summary>
        /// A subscription is pushed the current values of its codes until it is unsubscribed.
        /// </summary>
        public void OnPush(long id, IntPtr message)
        {
            var request = JsonNode.Parse(Read(message)).AsObject();
            var instanceId = request["instanceid"].GetValue<long>();
            if ((string)request["method"] == "subscriberealtime")
            {
                _subscriptions[instanceId] = request;
            }
            else
            {
                _subscriptions.TryRemove(instanceId, out _);
            }
        }

        /// <summary>
        /// Sends the HTTP message with HttpClient and answers with its status and body.
        /// </summary>
        public void OnHttp(long id, IntPtr message)
        {
            var request = JsonNode.Parse(Read(message)).AsObject();
            Task.Run(async () =>
            {
                var reply = new JsonObject();
                try
                {
                    var uri = new Uri((string)request["uri"]);
                    if (_httpBase != null)
                    {
                        uri = new Uri(new Uri(_httpBase), uri.PathAndQuery);
                    }
                    var post = (string)request["method"] == "POST";
                    using var http = new HttpRequestMessage(post ? HttpMethod.Post : HttpMethod.Get, uri);
                    if (post)
                    {
                        http.Content = new StringContent((string)request["body"] ?? string.Empty);
                    }
                    foreach (var header in request["headers"]?.AsArray() ?? new JsonArray())
                    {
                        if (!http.Headers.TryAddWithoutValidation((string)header["key"], (string)header["value"]))
                        {
                            http.Content?.Headers.Remove((string)header["key"]);
                            http.Content?.Headers.TryAddWithoutValidation((string)header["key"], (string)header["value"]);
                        }
                    }
                    using var response = await _http.SendAsync(http);
                    reply["httpcode"] = (int)response.StatusCode;
                    reply["httpdata"] = await response.Content.ReadAsStringAsync();
                }
                catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException)
                {
                    reply["httpcode"] = 0;
                    reply["httpdata"] = string.Empty;
                }
                Deliver(reply.ToJsonString(), (ptr, length) => _httpReply((int)id, ptr, length));
            });
        }

        public void OnEvent(IntPtr message)
        {
            Console.WriteLine("event: " + Read(message));
        }

        public void OnUtil(IntPtr message)
        {
            Console.WriteLine("util: " + Read(message));
        }

        /// <summary>
        /// The reply to one request-channel message, or null for a method the terminal does not
        /// know.
        /// </summary>
        private JsonObject Answer(JsonObject request)
        {
            switch ((string)request["method"])
            {
                case "requestrealtime":
                    var ids = request["datalist"].AsArray().Select(d => d["dataid"].ToString()).ToList();
                    return List(Codes(request).Select(Find).Where(q => q != null).Select(q => Row(q, new JsonObject
                    {
                        ["name"] = (string)q["name"],
                        ["data"] = new JsonArray(ids.Select(i => (JsonNode)new JsonObject { ["dataid"] = uint.Parse(i), ["value"] = q["values"][i]?.DeepClone() }).ToArray())
                    })));
                case "requestsort":
                    return List(Sorted(request).Select(q => Row(q, new JsonObject
                    {
                        ["name"] = (string)q["name"],
                        ["value"] = q["values"][request["sortdataid"].ToString()].DeepClone()
                    })));
                case "stockquery":
                    var keyword = (string)request["keyword"] ?? string.Empty;
                    return List(_quotes.Where(q => ((string)q["code"]).StartsWith(keyword) || ((string)q["name"]).Contains(keyword)).Select(q => Row(q, null)));
                case "getstockname":
                    var named = Find(Key((string)request["market"], (string)request["code"]));
                    return new JsonObject { ["Result"] = named == null ? null : Row(named, new JsonObject { ["name"] = (string)named["name"] }) };
                case "isautiontime":
                    return Status(request, TimeOfDay(request) is var t && t >= new TimeSpan(9, 15, 0) && t < new TimeSpan(9, 25, 0));
                case "istradetime":
                    var time = TimeOfDay(request);
                    return Status(request, (time >= new TimeSpan(9, 30, 0) && time < new TimeSpan(11, 30, 0)) || (time >= new TimeSpan(13, 0, 0) && time < new TimeSpan(15, 0, 0)));
                case "requestpretradedate":
                    var day = DateTime.Today.AddDays(-1);
                    while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                    {
                        day = day.AddDays(-1);
                    }
                    return List(Codes(request).Select(c => Split(c, new JsonObject { ["data"] = int.Parse(day.ToString("yyyyMMdd")) })));
                case "AddPrivotecSelfStock":
                    lock (_selfStocks)
                    {
                        _selfStocks.UnionWith(Codes(request));
                    }
                    return SelfStocks(Codes(request));
                case "DelPrivotecSelfStock":
                    lock (_selfStocks)
                    {
                        _selfStocks.ExceptWith(Codes(request));
                    }
                    return SelfStocks(Codes(request));
                case "QueryPrivotecSelfStock":
                    lock (_selfStocks)
                    {
                        return SelfStocks(Codes(request).Where(_selfStocks.Contains));
                    }
                case "GetAllPrivotecSelfStock":
                    lock (_selfStocks)
                    {
                        return SelfStocks(_selfStocks.ToList());
                    }
                case "GetAllPrivotecHoldStock":
                    return new JsonObject { ["ResultList"] = _data["hold"]?.DeepClone() ?? new JsonArray() };
                case "GetAllPrivotecCustomBlock":
                    return List(Blocks().Select(b => new JsonObject { ["BlockId"] = (string)b["BlockId"], ["BlockName"] = (string)b["BlockName"] }));
                case "GetPrivotecBlockSecurities":
                case "AddPrivotecBlockSecurities":
                case "DelPrivotecBlockSecurities":
                    return BlockSecurities(request);
                case "stocklink":
                    return new JsonObject { ["ResultList"] = _data["links"]?[(string)request["sectionname"] ?? string.Empty]?.DeepClone() ?? new JsonArray() };
                default:
                    Console.WriteLine("request not answered: " + request.ToJsonString());
                    return null;
            }
        }

        private IEnumerable<JsonObject> Sorted(JsonObject request)
        {
            var field = request["sortdataid"].ToString();
            var rows = _quotes.Where(q => q["values"][field] != null);
            var block = Blocks().FirstOrDefault(b => (string)b["BlockId"] == request["blockid"]?.ToString());
            if (block != null)
            {
                var codes = block["codes"].AsArray().Select(c => (string)c).ToHashSet();
                rows = rows.Where(q => codes.Contains(Key(q)));
            }
            Func<JsonObject, double> value = q => q["values"][field].GetValue<double>();
            rows = (string)request["sort"] == "ascend" ? rows.OrderBy(value) : rows.OrderByDescending(value);
            return rows.Skip((int)request["begin"]).Take((int)request["count"]);
        }

        private JsonObject BlockSecurities(JsonObject request)
        {
            var block = Blocks().FirstOrDefault(b => (string)b["BlockId"] == request["BlockId"]?.ToString());
            if (block == null)
            {
                return List(Enumerable.Empty<JsonObject>());
            }
            var codes = block["codes"].AsArray();
            lock (codes)
            {
                var method = (string)request["method"];
                foreach (var code in Codes(request))
                {
                    var existing = codes.FirstOrDefault(c => (string)c == code);
                    if (method == "AddPrivotecBlockSecurities" && existing == null)
                    {
                        codes.Add(code);
                    }
                    else if (method == "DelPrivotecBlockSecurities" && existing != null)
                    {
                        codes.Remove(existing);
                    }
                }
                return List(codes.Select(c => Split((string)c, new JsonObject())).ToList());
            }
        }

        private void PushAll()
        {
            foreach (var subscription in _subscriptions)
            {
                var ids = subscription.Value["datalist"].AsArray().Select(d => d["dataid"].ToString()).ToList();
                var rows = Codes(subscription.Value).Select(Find).Where(q => q != null).Select(q => (JsonNode)new JsonObject
                {
                    ["Market"] = (string)q["market"],
                    ["Code"] = (string)q["code"],
                    ["Name"] = (string)q["name"],
                    ["Data"] = new JsonArray(ids.Select(i => (JsonNode)new JsonObject { ["DataId"] = uint.Parse(i), ["Value"] = q["values"][i]?.DeepClone() }).ToArray())
                });
                var message = new JsonObject { ["ResultList"] = new JsonArray(rows.ToArray()) }.ToJsonString();
                Deliver(message, (ptr, length) => _pushReply((int)subscription.Key, ptr, length));
            }
        }

        private IEnumerable<JsonObject> Blocks()
        {
            return _data["blocks"]?.AsArray().Select(b => b.AsObject()) ?? Enumerable.Empty<JsonObject>();
        }

        private JsonObject SelfStocks(IEnumerable<string> codes)
        {
            return List(codes.Select(c => Split(c, new JsonObject())).ToList());
        }

        private static IEnumerable<string> Codes(JsonObject request)
        {
            var list = request["codelist"]?.AsArray();
            if (list == null)
            {
                return new[] { Key((string)request["market"], (string)request["code"]) };
            }
            return list.Select(c => Key((string)c["market"], (string)c["code"])).ToList();
        }

        private JsonObject Find(string key)
        {
            return _quotes.FirstOrDefault(q => Key(q) == key);
        }

        private static string Key(JsonObject quote)
        {
            return Key((string)quote["market"], (string)quote["code"]);
        }

        private static string Key(string market, string code)
        {
            return market + ":" + code;
        }

        private static JsonObject Row(JsonObject quote, JsonObject more)
        {
            return Split(Key(quote), more ?? new JsonObject());
        }

        private static JsonObject Split(string key, JsonObject more)
        {
            var parts = key.Split(':');
            more["market"] = parts[0];
            more["code"] = parts[1];
            return more;
        }

        private static JsonObject List(IEnumerable<JsonObject> rows)
        {
            return new JsonObject { ["ResultList"] = new JsonArray(rows.Select(r => (JsonNode)r).ToArray()) };
        }

        private static JsonObject Status(JsonObject request, bool yes)
        {
            return new JsonObject { ["Result"] = Split(Codes(request).First(), new JsonObject { ["data"] = yes ? 1 : 0 }) };
        }

        private static TimeSpan TimeOfDay(JsonObject request)
        {
            return DateTime.ParseExact((string)request["date"], "yyyyMMddHHmmss", CultureInfo.InvariantCulture).TimeOfDay;
        }

        private static string Read(IntPtr message)
        {
            return Marshal.PtrToStringUTF8(message) ?? string.Empty;
        }

        /// <summary>
        /// Hands the text to deliver as UTF-8 bytes in unmanaged memory, as the terminal passes its data.
        /// </summary>
        public static void Deliver(string json, Action<IntPtr, int> deliver)
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            var ptr = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.Copy(bytes, 0, ptr, bytes.Length);
                deliver(ptr, bytes.Length);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        public void Dispose()
        {
            _pushTimer.Dispose();
            _http.Dispose();
        }
    }
}
