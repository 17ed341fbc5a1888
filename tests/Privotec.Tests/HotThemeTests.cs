/*
 * Tests the hot-theme services, data sources and reply models against TestHost. HTTP replies are
 * written inline, and Quotes answers the host's quote requests. The data sources load on
 * StartDataFeed or on a ThemeKey change and report each load through DataChanged. The tests await
 * that event with NextChange before checking rows, sort order and the requests sent. Between loads
 * a captured reply string is reassigned, and StopDataFeed followed by StartDataFeed runs a fresh
 * load that reads the new string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using PrefabComponent.Business.BlockEvent.Model;
using PrefabComponent.Business.HotTheme;
using PrefabComponent.Business.HotTheme.Model;
using PrefabComponent.Business.HotTheme.Service;
using PrefabComponent.Business.ThemeEventList;
using PrefabComponent.Business.ThemeEventList.ViewModel;
using Privotec.Core;
using Privotec.Table.Core.DataSources;
using Privotec.Table.Core.Table.Sorting;
using Xunit;
using static Privotec.Tests.TestHost;

namespace Privotec.Tests
{
    /// <summary>
    /// The data paths of the hot-theme panels, with the test playing the host. Their view models
    /// build WPF elements or post to the WPF dispatcher, so the services, data sources and reply
    /// models they rest on are tested here.
    /// </summary>
    public class HotThemeTests : PanelContextTests
    {
        private static Task<DataChangedEventArgs> NextChange(Action<EventHandler<DataChangedEventArgs>> subscribe)
        {
            // Completes on the first DataChanged after subscribing, and TrySetResult ignores later
            // events. It must be called before the action that raises the change, or the event can
            // be missed. The five-second WaitAsync turns a load that never reports into a
            // TimeoutException.
            var done = new TaskCompletionSource<DataChangedEventArgs>();
            subscribe((_, e) => done.TrySetResult(e));
            return done.Task.WaitAsync(TimeSpan.FromSeconds(5));
        }

        /// <summary>
        /// Answers the quote requests with the name "n" + code and the rise of each code; the other
        /// requests (trade time of the source's timer) get no reply.
        /// </summary>
        private static Func<string, string> Quotes(Dictionary<string, double> rise)
        {
            return request =>
            {
                // Requests without a codelist, such as the source's trade-time queries, get null,
                // which counts as no reply.
                if (!Sent(request).TryGetProperty("codelist", out var list))
                {
                    return null;
                }
                var codes = list.EnumerateArray().Select(c => (market: c.GetProperty("market").GetString(), code: c.GetProperty("code").GetString()));
                // Every requested code must be a key of rise, or the indexer throws inside the
                // handler.
                return "{\"ResultList\":[" + string.Join(",", codes.Select(c =>
                    $"{{\"market\":\"{c.market}\",\"code\":\"{c.code}\",\"name\":\"n{c.code}\",\"data\":[{{\"dataid\":199112,\"value\":{rise[c.code]}}}]}}")) + "]}";
            };
        }

        [Fact]
        public async Task ThemeServiceReadsTheBlockStocksAndTheRelatedEtf()
        {
            // The bindetf URL gets the ETF reply, and every other HTTP call gets the block's stock
            // list.
            var host = new TestHost(onHttp: request => TestHost.HttpReply(Uri(request).Contains("bindetf")
                ? "{\"status_code\":0,\"data\":{\"etf_name\":\"AI ETF\",\"etf_code\":\"515070\",\"etf_market\":\"USHA\",\"jump\":\"j\"}}"
                : "{\"status_code\":0,\"data\":{\"stocks\":[\"USZA:300033\"]}}"));

            var stocks = await HotThemeBlockStockService.GetBlockStockDataAsync("AI 算力", "USHI:885001");
            var etf = await HotThemeBlockStockService.GetRelatedStockAsync(Security.FromString("USHI", "885001"));

            // The theme key is URL-encoded as UTF-8, with a plus for the space and lower-case hex.
            Assert.Contains("block_stocks?theme_key=AI+%e7%ae%97%e5%8a%9b&block_code=USHI:885001", Uri(host.HttpRequests.First()));
            Assert.Equal("USZA:300033", stocks.Data.Stocks.Single());
            // The ETF URL ends with the block's market id and code as path segments.
            Assert.EndsWith("/bindetf/" + Security.FromString("USHI", "885001").Market.OldIdOrNewMarket + "/885001", Uri(host.HttpRequests.Last()));
            Assert.Equal(("AI ETF", "USHA", "515070"), (etf.Data.EtfName, etf.Data.EtfMarket, etf.Data.EtfCode));
        }

        [Fact]
        public async Task BlockSourceShowsTheThemeBlocksByRiseWithMissingValuesLastAndClearsOnAFailedReply()
        {
            var reply = "{\"status_code\":0,\"data\":{\"blocks\":[" +
                "{\"name\":\"A\",\"rise_pct\":1.5,\"block_code\":\"USHI:885001\",\"block_type\":\"concept\",\"is_ths_block\":true}," +
                "{\"name\":\"B\",\"rise_pct\":null,\"block_code\":\"USHI:885002\",\"block_type\":\"concept\"}," +
                "{\"name\":\"\",\"rise_pct\":3.0,\"up_count\":7,\"block_code\":\"x\",\"block_type\":\"custom-theme\"}]}}";
            var host = new TestHost(onHttp: request => TestHost.HttpReply(reply));
            // GetVisibleRow returns a start row and a row count, so (0, 20) covers all three
            // blocks.
            var source = new HotThemeBlockDataSource { ThemeKey = "AI", GetVisibleRow = () => (0, 20) };

            var change = NextChange(h => source.DataChanged += h);
            source.StartDataFeed();
            var e = await change;

            Assert.Contains("themes/blocks?theme_key=AI", Uri(host.HttpRequests.Single()));
            // A load replaces the whole list, so it arrives as one Reset carrying the new total.
            Assert.Equal((DataChangeType.Reset, 3), (e.ChangeType, e.NewTotalCount));
            var rows = e.NewData.ToList();
            // Rows sort by rise descending with the null rise last: 3.0, 1.5, then missing. An
            // empty name and a null rise both show as "--".
            Assert.Equal(new object[] { "--", "A", "B" }, rows.Select(r => r.GetCellValue("SubField")));
            Assert.Equal(new object[] { 3.0, 1.5, "--" }, rows.Select(r => r.GetCellValue("RisePercent")));
            // up_count comes out as a double.
            Assert.Equal(7.0, rows[0].GetCellValue("RiseCount"));
            // The block code x does not parse, so the row's Security is null or bad.
            Assert.True(Security.IsNullOrBad((Security)rows[0].GetCellValue("Security")));
            // GetData(start, count) hands back rows whose SourceObject is the model; row 1 here is
            // block A.
            Assert.Equal("A", ((HotThemeBlockModel)source.GetData(1, 1).Single().SourceObject).SubField);
            source.StopDataFeed();

            // A non-zero status clears the source, so the next load reports zero rows.
            reply = "{\"status_code\":1,\"status_msg\":\"failed\"}";
            change = NextChange(h => source.DataChanged += h);
            source.StartDataFeed();
            e = await change;
            source.StopDataFeed();

            Assert.Equal((DataChangeType.Reset, 0), (e.ChangeType, e.NewTotalCount));
            // Even with no rows, GetData returns one row for the range asked, and its SourceObject
            // is null.
            Assert.Null(source.GetData(0, 1).Single().SourceObject);
        }

        [Fact]
        public async Task BlockSourceKeepsItsLoadWhenTheSortChangesMeanwhile()
        {
            HotThemeBlockDataSource source = null;
            var host = new TestHost(onHttp: request =>
            {
                // SetSort runs inside the HTTP handler, so the sort changes while the load is
                // still waiting for its reply.
                source.SetSort("RisePercent", SortDirection.Ascending);
                return TestHost.HttpReply("{\"status_code\":0,\"data\":{\"blocks\":[" +
                    "{\"name\":\"B\",\"rise_pct\":3.0,\"block_code\":\"USHI:885002\",\"block_type\":\"concept\"}," +
                    "{\"name\":\"A\",\"rise_pct\":1.5,\"block_code\":\"USHI:885001\",\"block_type\":\"concept\"}]}}");
            });
            source = new HotThemeBlockDataSource { ThemeKey = "AI", GetVisibleRow = () => (0, 20) };
            var loaded = new TaskCompletionSource<DataChangedEventArgs>();
            // Only the change that carries both rows completes the task; all other changes are
            // skipped.
            source.DataChanged += (_, e) => { if (e.NewTotalCount == 2) loaded.TrySetResult(e); };

            source.StartDataFeed();
            var rows = (await loaded.Task.WaitAsync(TimeSpan.FromSeconds(5))).NewData;
            source.StopDataFeed();

            // The finished load still delivers its rows, ordered by the new ascending sort rather
            // than by the reply's order.
            Assert.Equal(new object[] { "A", "B" }, rows.Select(r => r.GetCellValue("SubField")));
        }

        [Fact]
        public async Task ThemeKeyFeedsTheChosenListAndOnlyTheBlockListGivesBlockCodes()
        {
            var host = new TestHost(onHttp: request => TestHost.HttpReply(Uri(request).Contains("/blocks?")
                ? "{\"status_code\":0,\"data\":{\"blocks\":[{\"name\":\"A\",\"rise_pct\":1.5,\"block_code\":\"USHI:885001\",\"block_type\":\"concept\"}]}}"
                : "{\"status_code\":0,\"data\":{\"stocks\":[]}}"));
            // Changes are raised on themes.DataSource, and HotThemeType decides which list the
            // ThemeKey feeds.
            var themes = new HotThemeDataSource { GetVisibleRow = () => (0, 10) };

            var change = NextChange(h => themes.DataSource.DataChanged += h);
            // Setting ThemeKey alone starts a load, and before HotThemeType is set that load asks
            // for the block list.
            themes.ThemeKey = "AI";
            await change;
            Assert.Equal("USHI:885001", themes.GetRowBlockCode(0));

            // After switching to AllStock, the next load asks for the stock list; only two HTTP
            // calls happen in all.
            themes.HotThemeType = HotThemeType.AllStock;
            change = NextChange(h => themes.DataSource.DataChanged += h);
            themes.StartDataFeed();
            await change;
            themes.StopDataFeed();

            Assert.Equal(new[] { true, false }, host.HttpRequests.Select(r => Uri(r).Contains("/blocks?")));
            // Rows of the stock list carry no block code, so GetRowBlockCode gives an empty
            // string.
            Assert.Equal(string.Empty, themes.GetRowBlockCode(0));
        }

        [Fact]
        public async Task StockSourceSortsTheThemeStocksByTheHostQuotesAndEmptiesOnAnEmptyReply()
        {
            var rise = new Dictionary<string, double> { { "300033", 2.5 }, { "000001", 9.1 } };
            var stocks = "[\"USZA:300033\",\"USZA:000001\",\"bad\"]";
            // Quotes answers the host's quote requests, and the HTTP reply reads the captured
            // stocks string, which is reassigned below.
            var host = new TestHost(Quotes(rise),
                request => TestHost.HttpReply("{\"status_code\":0,\"data\":{\"stocks\":" + stocks + "}}"));
            // The code bad does not parse and is dropped, which leaves two rows.
            var source = new HotThemeStockDataSource { ThemeKey = "AI", GetVisibleRow = () => (0, 10) };

            var change = NextChange(h => source.DataChanged += h);
            source.StartDataFeed();
            var e = await change;
            Assert.Equal(2, source.TotalCount);
            source.StopDataFeed();

            Assert.Contains("themes/stocks?theme_key=AI", Uri(host.HttpRequests.Single()));
            Assert.Equal(DataChangeType.Reset, e.ChangeType);
            // Names and rises come from the host quotes, and rows sort by rise descending, so
            // 000001 at 9.1 comes before 300033 at 2.5.
            Assert.Equal(new object[] { "n000001", "n300033" }, e.NewData.Select(r => r.GetCellValue("Name")));
            Assert.Equal(new object[] { 9.1, 2.5 }, e.NewData.Select(r => r.GetCellValue("RisePercent")));

            stocks = "[]";
            change = NextChange(h => source.DataChanged += h);
            source.StartDataFeed();
            e = await change;
            source.StopDataFeed();

            // An empty stock list resets the source to zero rows.
            Assert.Equal((DataChangeType.Reset, 0), (e.ChangeType, e.NewTotalCount));
        }

        [Fact]
        public async Task StockSourceSubscribesTheVisibleRowsAndFollowsAScroll()
        {
            var rise = new Dictionary<string, double> { { "300033", 2.5 }, { "000001", 9.1 }, { "600000", 1.0 } };
            var host = new TestHost(Quotes(rise),
                request => TestHost.HttpReply("{\"status_code\":0,\"data\":{\"stocks\":[\"USZA:300033\",\"USZA:000001\",\"USZA:600000\"]}}"));
            // GetVisibleRow captures this local, so reassigning window changes the rows the source
            // sees.
            var window = (0, 2);
            var source = new HotThemeStockDataSource { ThemeKey = "AI", GetVisibleRow = () => window };
            // Reads the codes of the latest subscribe push.
            Func<string[]> subscribed = () => Sent(host.Pushes.Last(p => p.Contains("\"subscriberealtime\"")))
                .GetProperty("codelist").EnumerateArray().Select(c => c.GetProperty("code").GetString()).ToArray();

            var change = NextChange(h => source.DataChanged += h);
            source.StartDataFeed();
            await change;
            var first = subscribed();
            window = (1, 2);
            change = NextChange(h => source.DataChanged += h);
            // OnVisibleRowsChanged makes the source read GetVisibleRow again, and the test waits
            // for the DataChanged that follows.
            source.OnVisibleRowsChanged(this, null);
            await change;
            source.StopDataFeed();

            // The first window covers sorted rows 0 and 1 (rises 9.1 and 2.5). After scrolling to
            // start 1, it covers 2.5 and 1.0.
            Assert.Equal(new[] { "000001", "300033" }, first);
            Assert.Equal(new[] { "300033", "600000" }, subscribed());
            // By the end an unsubscribe push has been sent as well.
            Assert.Contains(host.Pushes, p => p.Contains("unsubscriberealtime"));
        }

        [Fact]
        public void ThemeListSummaryAndEventRepliesReadIntoWhatThePanelsShow()
        {
            // The list reply reads sort_value into a nullable SortValue, and status 0 makes
            // IsSuccess true.
            var list = JsonSerializer.Deserialize<ThemeEventListResponse>(
                "{\"status_code\":0,\"data\":{\"themes\":[{\"theme_name\":\"AI\",\"sort_value\":12345,\"latest_event_time\":1704412800}]}}");
            Assert.True(list.IsSuccess);
            Assert.Equal(("AI", 12345.0), (list.Data.Themes[0].ThemeName, list.Data.Themes[0].SortValue.Value));
            // On the Hot tab, 12345 is shortened to one decimal with a unit and a heat suffix,
            // while 9999 stays whole. Other tabs show a signed percent with two decimals, and null
            // shows "--".
            Assert.Equal("1.2万热度", ThemeEventListViewModel.FormatMetricText(ThemeEventListTabType.Hot, 12345));
            Assert.Equal("9999热度", ThemeEventListViewModel.FormatMetricText(ThemeEventListTabType.Hot, 9999));
            Assert.Equal("-1.50%", ThemeEventListViewModel.FormatMetricText(ThemeEventListTabType.All, -1.5));
            Assert.Equal("--", ThemeEventListViewModel.FormatMetricText(ThemeEventListTabType.All, null));

            var summary = JsonSerializer.Deserialize<ThemeSummaryResponse>(
                "{\"status_code\":0,\"data\":{\"stock_count\":30,\"avg_rise_pct\":1.25,\"limit_up_count\":2,\"up_count\":20,\"down_count\":null}}");
            Assert.Equal((0, 30, 1.25, 20), (summary.StatusCode, summary.Data.StockCount.Value, summary.Data.AvgRisePct.Value, summary.Data.UpCount.Value));
            // A JSON null stays null in the nullable count rather than becoming zero.
            Assert.Null(summary.Data.DownCount);

            var events = JsonSerializer.Deserialize<BlockEventModel.BlockEventResponse>(
                "{\"status_code\":0,\"data\":{\"events\":[{\"event_date\":\"2024-01-05\",\"title\":\"t\",\"content\":\"c\",\"jump_url\":\"u\"}]}}");
            // The event JSON names map onto EventDate, EventTitle, EventContent and EventJumpUrl.
            Assert.Equal(("2024-01-05", "t", "c", "u"), (events.Data.Events[0].EventDate, events.Data.Events[0].EventTitle, events.Data.Events[0].EventContent, events.Data.Events[0].EventJumpUrl));
        }
    }
}
