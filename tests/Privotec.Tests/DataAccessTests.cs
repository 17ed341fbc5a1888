/*
 * Drives DataAccessImpl's query paths against TestHost, which records every message sent to the
 * host and answers through the handlers it is given: one for host requests and pushes, and onHttp
 * for HTTP calls. Each test builds its parameters through accessor.ParameterFactory or its
 * builders and awaits one query. It then parses what was sent with Sent and checks both the
 * outgoing JSON and the parsed reply. Several tests reassign a captured reply string between
 * calls, so the same handler returns a failure to the second query. The last test covers
 * EventService and UtilService, which hand JSON to a registered callback as a UTF-8 pointer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading.Tasks;
using Garnonex.DataAccess;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.Interface.Models;
using Privotec.DataModel.Business;
using Privotec.Provider.FuyaoCommon;
using WpfControl.Service;
using WpfControl.UtilService;
using Xunit;
using static Privotec.Tests.TestHost;

namespace Privotec.Tests
{
    /// <summary>
    /// The jobs of the data-access part, with the test playing the host.
    /// </summary>
    public class DataAccessTests
    {
        private static readonly Security Stock = Security.FromString("USZA300033");
        /// <summary>
        /// Index sits on a different market from Stock, so a realtime query for both must split
        /// into two host requests.
        /// </summary>
        private static readonly Security Index = Security.FromString(Markets.ShanghaiIndex, "1A0001");

        [Fact]
        public async Task RealtimeAndIntradayAskOncePerMarketAndReadTheReply()
        {
            // The reply depends on the market of the first code in the request. The request
            // carrying market 16 gets the index row, and any other request gets the stock row,
            // whose second field is null.
            var host = new TestHost(request =>
            {
                var market = Sent(request).GetProperty("codelist")[0].GetProperty("market").GetString();
                return market == "16"
                    ? "{\"ResultList\":[{\"market\":\"16\",\"code\":\"1A0001\",\"name\":\"Index\",\"data\":[{\"dataid\":10,\"value\":3000.5}]}]}"
                    : "{\"ResultList\":[{\"market\":\"USZA\",\"code\":\"300033\",\"name\":\"Stock\",\"data\":[{\"dataid\":10,\"value\":12.5},{\"dataid\":199112,\"value\":null}]}]}";
            });
            var accessor = new DataAccessImpl();
            // Fields are sent in the order given, which is why the first request's datalist reads
            // 10 then 199112.
            var parameters = accessor.ParameterFactory.Realtime.Create(new[] { Stock, Index }, new[] { QuoteFields.latest, QuoteFields.rise_percentage });

            var reply = await accessor.RequestRealtimeDataAsync(parameters);

            // One request goes out per market, not one for the whole security list.
            Assert.Equal(2, host.Requests.Count);
            var first = Sent(host.Requests.First());
            Assert.Equal("requestrealtime", first.GetProperty("method").GetString());
            Assert.Equal(new uint[] { 10, 199112 }, first.GetProperty("datalist").EnumerateArray().Select(d => d.GetProperty("dataid").GetUInt32()));
            Assert.Equal(12.5, reply.GetDoubleValue(Stock, QuoteFields.latest));
            // A null value in the reply reads back as NaN rather than zero. The row's name field
            // serves security_name even though that field was not requested.
            Assert.True(double.IsNaN(reply.GetDoubleValue(Stock, QuoteFields.rise_percentage)));
            Assert.Equal("Stock", reply.GetStringValue(Stock, QuoteFields.security_name));
            Assert.Equal(3000.5, reply.GetDoubleValue(Index, QuoteFields.latest));

            // The intraday query reuses the same parameters and host handler and reads the same
            // latest price.
            var intraday = await accessor.RequestIntradayRealtimeDataAsync(parameters);
            Assert.Equal(12.5, intraday.GetDoubleValue(Stock, QuoteFields.latest));
        }

        [Fact]
        public async Task RealtimeWithoutReplyWithinTheTimeoutGivesNoData()
        {
            // A TestHost with no handler never answers, yet the query still completes once its
            // timeout passes.
            var host = new TestHost();
            var accessor = new DataAccessImpl();

            var reply = await accessor.RequestRealtimeDataAsync(accessor.ParameterFactory.Realtime.Create(Stock, new[] { QuoteFields.latest }));

            Assert.Single(host.Requests);
            // No reply means the security is absent from the result, not present with empty
            // values.
            Assert.False(reply.IsExists(Stock));
        }

        [Fact]
        public async Task RealtimeReplyThatIsNotJsonFails()
        {
            // The host is not kept in a variable; constructing it is enough for DataAccessImpl to
            // send through it.
            new TestHost(request => "not json");
            var accessor = new DataAccessImpl();

            // A reply that is not JSON surfaces as a JsonException from the awaited call, not as
            // an empty result.
            await Assert.ThrowsAnyAsync<JsonException>(() => accessor.RequestRealtimeDataAsync(accessor.ParameterFactory.Realtime.Create(Stock, new[] { QuoteFields.latest })));
        }

        [Fact]
        public void SubscriptionReceivesPushesUntilClosedAndThenUnsubscribes()
        {
            var host = new TestHost();
            var accessor = new DataAccessImpl();
            var pushed = new List<IRealtimeSubScribeData>();

            // SubscribeRealtime sends its subscribe message as a push rather than a request, and
            // that message carries the instance id that later pushes must name.
            var subscription = accessor.SubscribeRealtime(accessor.ParameterFactory.Realtime.Create(Stock, new[] { QuoteFields.latest }));
            subscription.ParseDataPushed += (wrapper, data) => pushed.Add(data);
            var subscribe = Sent(host.Pushes.Single());
            var instanceId = subscribe.GetProperty("instanceid").GetInt64();
            // This push names the subscription's instance id and uses capitalised property names;
            // its value reaches the ParseDataPushed handler.
            TestHost.Push(instanceId, "{\"ResultList\":[{\"Market\":\"USZA\",\"Code\":\"300033\",\"Data\":[{\"DataId\":10,\"Value\":13.1}]}]}");
            // After Close, a push for the same instance id reaches no handler, so pushed keeps
            // exactly one item.
            subscription.Close();
            TestHost.Push(instanceId, "{\"ResultList\":[]}");

            Assert.Equal("subscriberealtime", subscribe.GetProperty("method").GetString());
            Assert.Equal(13.1, Assert.Single(pushed).GetDoubleValue(Stock, QuoteFields.latest));
            // Close ends with an unsubscribe push that names the same instance id.
            var unsubscribe = Sent(host.Pushes.Last());
            Assert.Equal("unsubscriberealtime", unsubscribe.GetProperty("method").GetString());
            Assert.Equal(instanceId, unsubscribe.GetProperty("instanceid").GetInt64());
        }

        [Fact]
        public async Task SortSendsTheRangeAndKeepsTheHostsOrder()
        {
            // The host replies with two rows in its own order, and the reply must keep that order
            // without sorting again.
            var host = new TestHost(request => "{\"ResultList\":[{\"market\":\"33\",\"code\":\"300033\",\"name\":\"a\",\"value\":5.5},{\"market\":\"17\",\"code\":\"600000\",\"name\":\"b\",\"value\":3.2}]}");
            var accessor = new DataAccessImpl();

            // Asks for two rows of the block, starting at index 10, sorted ascending by
            // rise_percentage.
            var reply = await accessor.RequestSortDataAsync(accessor.ParameterFactory.Sort.Create(new Block(0x1234, "block"), QuoteFields.rise_percentage, SortOrder.asc, startIndex: 10, count: 2));

            var sent = Sent(host.Requests.Single());
            Assert.Equal("requestsort", sent.GetProperty("method").GetString());
            // SortOrder.asc is sent as ascend, the field as its data id, and startIndex as begin.
            Assert.Equal("ascend", sent.GetProperty("sort").GetString());
            Assert.Equal(199112u, sent.GetProperty("sortdataid").GetUInt32());
            Assert.Equal(0x1234, sent.GetProperty("blockid").GetInt32());
            Assert.Equal(10, sent.GetProperty("begin").GetInt32());
            // Total is 2, which matches both the requested count and the number of rows returned.
            Assert.Equal(2u, reply.Total);
            Assert.Equal(new[] { "300033", "600000" }, reply.securities.Select(s => s.Code));
            Assert.Equal(5.5, reply.GetDoubleValue(reply.securities[0], QuoteFields.rise_percentage));
            // A field the reply lacks reads as an empty string.
            Assert.Equal(string.Empty, reply.GetStringValue(reply.securities[0], Privotec.DataModel.Business.DataApiFields.Volume));
        }

        [Fact]
        public async Task HistorySnapshotAsksFuyaoAndMapsItsIndexesBackToTheFields()
        {
            // The reply lists values by idx, a position in its indexes array: idx 0 is close_price
            // and idx 1 is volume.
            var host = new TestHost(onHttp: request => TestHost.HttpReply(
                "{\"status_code\":0,\"status_msg\":\"\",\"data\":{\"data\":[{\"code\":\"USZA:300033\",\"values\":[{\"idx\":0,\"value\":\"10.5\"},{\"idx\":1,\"value\":\"5000000000\"}]}]," +
                "\"indexes\":[{\"index_id\":\"close_price\",\"attribute\":null,\"value_type\":\"BIG_DECIMAL\"},{\"index_id\":\"volume\",\"attribute\":null,\"value_type\":\"BIG_INT\"}]}}"));
            var accessor = new DataAccessImpl();
            // The date is midnight UTC, so the timestamp sent is exactly that date's Unix seconds.
            var date = new DateTime(2024, 1, 5, 0, 0, 0, DateTimeKind.Utc);

            // The last argument, panel, becomes the Source-Id header.
            var reply = await accessor.QueryHistorySnapshotAsync(accessor.ParameterFactory.HistorySnapshot.Create(date, Stock, new[] { QuoteFields.close, QuoteFields.transaction_volume, QuoteFields.security_name }, "panel"));

            var sent = Sent(host.HttpRequests.Single());
            Assert.Equal("POST", sent.GetProperty("method").GetString());
            Assert.Equal(FuyaoDataProvider.FuyaoSpecificDataUrl, sent.GetProperty("uri").GetString());
            Assert.Contains(sent.GetProperty("headers").EnumerateArray(), h => h.GetProperty("key").GetString() == "Source-Id" && h.GetProperty("value").GetString() == "panel");
            var body = Sent(sent.GetProperty("body").GetString());
            Assert.Equal("USZA:300033", body.GetProperty("code_selectors").GetProperty("include")[0].GetProperty("values")[0].GetString());
            Assert.Equal("close_price", body.GetProperty("indexes")[0].GetProperty("index_id").GetString());
            // The timestamp travels as a string of Unix seconds, not as a number.
            Assert.Equal("1704412800", body.GetProperty("indexes")[0].GetProperty("timestamp").GetString());
            Assert.False(reply.IsBad);
            // Values arrive as strings. They are mapped back from idx through the index ids to
            // close and transaction_volume and then read as numbers.
            Assert.Equal(10.5, reply.GetDoubleValue(Stock, QuoteFields.close));
            Assert.Equal(5000000000, reply.GetDoubleValue(Stock, QuoteFields.transaction_volume));
            // security_name has no index in the reply, yet it still gets a key in SnapshotData.
            Assert.True(reply.SnapshotData[Stock].ContainsKey(QuoteFields.security_name));
        }

        [Fact]
        public async Task HistorySnapshotWithoutSecuritiesIsRefused()
        {
            var accessor = new DataAccessImpl();

            // An empty security array is refused with ArgumentException instead of sending a
            // request.
            await Assert.ThrowsAsync<ArgumentException>(() => accessor.QueryHistorySnapshotAsync(accessor.ParameterFactory.HistorySnapshot.Create(DateTime.Today, new Security[0], new[] { QuoteFields.close }, "panel")));
        }

        [Fact]
        public async Task TradeDatesComeFromTheServiceAndItsFailureIsReported()
        {
            var reply = "{\"status_code\":0,\"status_msg\":\"\",\"data\":{\"next_dates\":[\"20240108\"],\"prev_dates\":[\"20240104\"],\"is_tradingday\":true,\"trade_date\":\"20240105\"}}";
            // The handler reads the captured reply variable on each call, so reassigning it below
            // changes what the second query gets.
            var host = new TestHost(onHttp: request => TestHost.HttpReply(reply));
            var accessor = new DataAccessImpl();
            var parameters = accessor.ParameterFactory.Business.CreateTradeDateParameters(new DateTime(2024, 1, 5), 1, 2);

            var result = await accessor.QueryTradeDateAsync(parameters);

            var sent = Sent(host.HttpRequests.Single());
            Assert.Equal("GET", sent.GetProperty("method").GetString());
            // The date goes out as yyyyMMdd, and the second and third arguments become next and
            // prev.
            Assert.EndsWith("trade_date=20240105&next=1&prev=2", sent.GetProperty("uri").GetString());
            Assert.Equal(BussinessResponseCode.Success, result.Value.ErrorCode);
            Assert.Equal("20240108", result.Value.Data.NextDates.Single());
            Assert.True(result.Value.Data.IsTradingDay);

            reply = "{\"status_code\":-1,\"status_msg\":\"closed\"}";
            result = await accessor.QueryTradeDateAsync(parameters);
            // A non-zero status_code maps to P_FAILED, and status_msg is carried into ErrorMsg.
            Assert.Equal(BussinessResponseCode.P_FAILED, result.Value.ErrorCode);
            Assert.Contains("closed", result.Value.ErrorMsg);
        }

        private class CloudMapParameters : IQueryCloudMapParameters
        {
            /// <summary>
            /// The version appears in a request header as part of cloud-map-tyb-1.2.
            /// </summary>
            public string AppVersion => "1.2";
        }

        // The block cloud (MarketCloudMapViewModel.ParseData) walks blocks → sub-industries →
        // stocks ("market:code"), values by position with gaps as null; it accepts only status 0.
        [Fact]
        public async Task CloudMapPostsToTheServiceKeepsTheLevelsAndGapsOfTheReplyAndAFailedStatusBringsNoData()
        {
            var reply = "{\"StatusCode\":0,\"Data\":{\"Indicators\":[\"price_change_ratio_pct\",\"main_net_inflow\"],\"Data\":[{\"BlockId\":\"881101\",\"Name\":\"Banks\",\"Value\":[1.5,null],"
                + "\"SubIndustry\":[{\"Code\":\"48:881102\",\"Name\":\"Big banks\",\"Value\":[0.5,-2.0],\"SubStock\":[{\"Code\":\"17:601398\",\"Name\":null,\"Value\":[null,3.0]}]}]}]}}";
            var host = new TestHost(onHttp: request => TestHost.HttpReply(reply));
            var accessor = new DataAccessImpl();

            var result = await accessor.QueryCloudMapInfoAsync(new CloudMapParameters());

            var sent = Sent(host.HttpRequests.Single());
            // The cloud query posts an empty JSON object as its body.
            Assert.Equal("{}", sent.GetProperty("body").GetString());
            Assert.Contains(sent.GetProperty("headers").EnumerateArray(), h => h.GetProperty("value").GetString() == "cloud-map-tyb-1.2");
            var block = result.Value.Data.Data.Single();
            // Nulls in the Value arrays are kept as gaps at their positions, not removed.
            Assert.Equal(new double?[] { 1.5, null }, block.Value);
            var stock = block.SubIndustry.Single().SubStock.Single();
            Assert.Equal("17:601398", stock.Code);
            Assert.Equal(new double?[] { null, 3.0 }, stock.Value);

            reply = "{\"StatusCode\":5,\"StatusMsg\":\"busy\"}";
            result = await accessor.QueryCloudMapInfoAsync(new CloudMapParameters());
            // Unlike the trade-date and interval queries, a failed StatusCode here gives
            // DataException and leaves Data null.
            Assert.Equal(BussinessResponseCode.DataException, result.Value.ErrorCode);
            Assert.Null(result.Value.Data);
        }

        [Fact]
        public async Task FuyaoIntervalDataIsPostedAndAFailedStatusIsReported()
        {
            var reply = "{\"status_code\":0,\"status_msg\":\"\",\"data\":{\"time_ranges\":[\"1704412800\"],\"data\":[{\"code\":\"USZA:300033\",\"values\":[{\"index_id\":\"net_buy\",\"values\":[1.5]}]}]}}";
            var host = new TestHost(onHttp: request => TestHost.HttpReply(reply));
            var accessor = new DataAccessImpl();
            // The time range and the index are made with builder chains; Build takes the time
            // type, here DAY_1.
            var builders = accessor.ParameterFactory.Builders;
            var range = builders.CreateIntervalTimeRange().From(new DateTime(2024, 1, 1)).To(new DateTime(2024, 1, 5)).Build("DAY_1");
            var index = builders.CreateIntervalIndex().AddIntervalSecurity(Stock).AddIntervalIndexinfo("net_buy").Build();
            var parameters = accessor.ParameterFactory.FuyaoBuilders.CreateIntervalParameters(range, new List<IntervalIndex> { index });

            var result = await accessor.QueryFuyaoIntervalDataAsync(parameters);

            var sent = Sent(host.HttpRequests.Single());
            Assert.Equal(FuyaoDataProvider.FuyaoIntervalDataUrl, sent.GetProperty("uri").GetString());
            // No source id is given to CreateIntervalParameters, and the Source-Id header carries
            // PC.
            Assert.Contains(sent.GetProperty("headers").EnumerateArray(), h => h.GetProperty("key").GetString() == "Source-Id" && h.GetProperty("value").GetString() == "PC");
            var body = Sent(sent.GetProperty("body").GetString());
            Assert.Equal("DAY_1", body.GetProperty("time_range").GetProperty("time_type").GetString());
            Assert.Equal("USZA:300033", body.GetProperty("indexes")[0].GetProperty("codes")[0].GetString());
            Assert.Equal(BussinessResponseCode.Success, result.Value.ErrorCode);
            // Values nest as data row, then index, then one value per time range, so one range
            // gives one value.
            Assert.Equal(1.5, result.Value.Data.Data.Single().Values.Single().Values.Single());

            reply = "{\"status_code\":7,\"status_msg\":\"bad index\"}";
            result = await accessor.QueryFuyaoIntervalDataAsync(parameters);
            Assert.Equal(BussinessResponseCode.P_FAILED, result.Value.ErrorCode);
            // ErrorMsg here equals status_msg exactly.
            Assert.Equal("bad index", result.Value.ErrorMsg);
        }

        [Fact]
        public async Task FuyaoSpecificDataGoesToTheGivenUrlWithTheBuiltSelection()
        {
            var host = new TestHost(onHttp: request => TestHost.HttpReply("{\"status_code\":0,\"data\":{\"data\":[{\"code\":\"USZA:300033\",\"values\":[{\"idx\":0,\"value\":\"x\"}]}],\"indexes\":[]}}"));
            var accessor = new DataAccessImpl();
            var builders = accessor.ParameterFactory.Builders;
            // IncludeBlockCode gives a selector of type hq_block_code for the security.
            var selectors = builders.CreateSpecificCodeSelectors().IncludeBlockCode(Stock).Build();
            var indexes = new List<SpecificIndexes> { builders.CreateSpecificIndexes().TimeType("SNAPSHOT").TimeStamp("0").Build("theme") };
            // The page size is sent as the string "2", not as a number.
            var pageInfo = builders.CreateSpecificPageInfo().PageSize(2).Build();
            var parameters = accessor.ParameterFactory.FuyaoBuilders.CreateSpecificParameters(selectors, indexes, pageInfo, builders.CreateSpecificSort().AddSpecificSort(0, "desc").Build());

            // This overload takes the URL and the headers from the caller.
            var result = await accessor.QueryFuyaoSpecificDataAsync(parameters, "http://localhost/specific", new Dictionary<string, string> { { "Source-Id", "panel" } });

            var sent = Sent(host.HttpRequests.Single());
            Assert.Equal("http://localhost/specific", sent.GetProperty("uri").GetString());
            var body = Sent(sent.GetProperty("body").GetString());
            Assert.Equal("hq_block_code", body.GetProperty("code_selectors").GetProperty("include")[0].GetProperty("type").GetString());
            Assert.Equal("2", body.GetProperty("page_info").GetProperty("page_size").GetString());
            Assert.Equal("desc", body.GetProperty("sort")[0].GetProperty("type").GetString());
            // Even with an empty indexes list in the reply, the raw value x is still read through.
            Assert.Equal("x", result.Value.Data.Data.Single().Data.Single().Value);
        }

        [Fact]
        public async Task HttpGetAndPostGoThroughTheHostAndReturnTheBody()
        {
            // The reply is "body of" plus the HTTP method that was sent, so each call can be told
            // apart.
            var host = new TestHost(onHttp: request => TestHost.HttpReply("body of " + Sent(request).GetProperty("method").GetString()));
            var http = new DataAccessImpl().DataProviders.HttpProvider;

            var got = await http.HttpGetStringAsync("http://localhost/a", new Dictionary<string, string> { { "X-Key", "1" } });
            // A non-null cookie shows up as has_cookie true, and the StringContent adds a
            // Content-Type header to the post.
            var posted = await http.HttpPostStringAsync("http://localhost/b", new StringContent("{\"q\":1}"), "cookie", new Dictionary<string, string>());

            Assert.Equal("body of GET", got);
            Assert.Equal("body of POST", posted);
            var get = Sent(host.HttpRequests.First());
            Assert.Equal("http://localhost/a", get.GetProperty("uri").GetString());
            // Caller headers are forwarded under their own names.
            Assert.Equal("X-Key", get.GetProperty("headers")[0].GetProperty("key").GetString());
            var post = Sent(host.HttpRequests.Last());
            Assert.Equal("{\"q\":1}", post.GetProperty("body").GetString());
            Assert.True(post.GetProperty("has_cookie").GetBoolean());
            Assert.Contains(post.GetProperty("headers").EnumerateArray(), h => h.GetProperty("key").GetString() == "Content-Type");
        }

        [Fact]
        public async Task HttpWithoutReplyGivesAnEmptyBody()
        {
            new TestHost();

            // An unanswered HTTP call yields an empty string rather than null or an exception.
            Assert.Equal(string.Empty, await new DataAccessImpl().DataProviders.HttpProvider.HttpGetStringAsync("http://localhost/a", null));
        }

        [Fact]
        public void EventAndUtilServicesHandTheirJsonToTheHostCallback()
        {
            var sent = new List<string>();
            var events = new EventService();
            var utils = new UtilService();
            // Each callback gets a pointer to UTF-8 text, which is read here with PtrToStringUTF8
            // during the call.
            events.RegesterEventCallBack(ptr => sent.Add(Marshal.PtrToStringUTF8(ptr)));
            utils.RegesterUtilCallBack(ptr => sent.Add(Marshal.PtrToStringUTF8(ptr)));

            events.InvokeEvnet("switchcode", new Dictionary<string, object> { { "market", "USZA" }, { "code", "300033" } });
            utils.Invoke("postcbas", new Dictionary<string, object> { { "business", "panel" } });

            // Both services send an object of method and parameters, with the dictionary's entries
            // in insertion order.
            Assert.Equal("{\"method\":\"switchcode\",\"parameters\":{\"market\":\"USZA\",\"code\":\"300033\"}}", sent[0]);
            Assert.Equal("{\"method\":\"postcbas\",\"parameters\":{\"business\":\"panel\"}}", sent[1]);
        }
    }
}
