/*
 * Five tests cover the limit-up, heatmap, bonus-ranking and block-rotation data paths. Each test
 * answers HTTP or RPC requests from a TestHost keyed by URI or method, runs the request method of
 * the view model or data service once, and then checks the recorded requests and the data
 * produced. Because the class derives from PanelContextTests, every test runs with the program
 * context set and gets the previous one back on dispose.
 */
using System.Linq;
using System.Threading.Tasks;
using PrefabComponent.Business;
using Xunit;
using static Privotec.Tests.TestHost;

namespace Privotec.Tests
{
    /// <summary>
    /// The data paths of the limit-up, index heatmap, bonus ranking and block rotation panels, with
    /// the test playing the host.
    /// </summary>
    public class PanelDataTests : PanelContextTests
    {
        [Fact]
        public async Task LimitUpDataPanelShowsTheLimitUpSideOfItsBoardType()
        {
            // Only the up side carries numbers: today 40 with 10 opened, and yesterday a rate of
            // 0.75. The callback reads this variable on each request, so reassigning it later
            // changes the reply.
            var limits = "{\"status_code\":0,\"data\":{\"up\":{\"today\":{\"num\":40,\"rate\":0.8,\"open_num\":10},\"yesterday\":{\"num\":30,\"rate\":0.75,\"open_num\":10}},\"down\":{}}}";
            // Asked on a Saturday: the trade-date service names the Friday before.
            var host = new TestHost(onHttp: request => TestHost.HttpReply(!Uri(request).Contains("limit_strength")
                ? "{\"status_code\":0,\"data\":{\"prev_dates\":[\"20240105\"],\"is_tradingday\":false,\"trade_date\":\"20240106\"}}"
                : limits));
            var viewModel = new LimitUpDataViewModel(null, null, null);
            // Selects the second-board type, which shows up in the request as filter HS.
            viewModel.LoadConfig("{\"LimitUpType\":\"LimitUpData.SecondBoard\"}");

            Assert.True(await viewModel.RequestDataAsync());

            // The non-trading-day answer makes the limit request use the date from prev_dates
            // rather than the trade_date of the same reply.
            Assert.Contains("filter=HS&date=20240105", Uri(host.HttpRequests.Last()));
            Assert.Equal(40, viewModel.LimitUpInfo.Today.ToLimitPriceCount);
            // Today's count and yesterday's locking rate come from the up side of the reply; the
            // empty down side does not affect them.
            Assert.Equal(0.75, viewModel.LimitUpInfo.Yesterday.lockingRate);

            // A failed status shows nothing new and keeps the values shown.
            limits = "{\"status_code\":-1,\"status_msg\":\"closed\"}";
            // A negative status_code makes the request return false and leaves LimitUpInfo as it
            // was.
            Assert.False(await viewModel.RequestDataAsync());
            Assert.Equal(40, viewModel.LimitUpInfo.Today.ToLimitPriceCount);
        }

        [Fact]
        public async Task IndexHeatmapSortsTheBlocksMembersAndNamesItsTiles()
        {
            // The sort answers two members; the names are asked per market and only one is known.
            var host = new TestHost(request => Method(request) == "requestsort"
                ? "{\"ResultList\":[{\"market\":\"33\",\"code\":\"300033\",\"value\":2.5},{\"market\":\"17\",\"code\":\"600000\",\"value\":-1.5}]}"
                : request.Contains("300033") ? "{\"ResultList\":[{\"market\":\"" + Sent(request).GetProperty("codelist")[0].GetProperty("market").GetString() + "\",\"code\":\"300033\",\"name\":\"Stock A\",\"data\":[]}]}" : "{\"ResultList\":[]}");
            // The name callback echoes back the market of the first code it was asked about, and
            // only a request naming 300033 gets a name.
            var viewModel = new IndexTreeViewModel(null, null, null);

            Assert.True(await viewModel.RequestDataAsync());

            var sort = Sent(host.Requests.First());
            // The first request sent is the sort over the members of the block whose id is
            // ths_hszs_bk.
            Assert.Equal(Privotec.DataModel.Business.Blocks.ths_hszs_bk.id, sort.GetProperty("blockid").GetInt32());
            var nodes = viewModel.NodeData.TreeNodeCollection.Select(n => n.TreeNodeModel).ToList();
            // 600000 gets no name in its reply, so its tile falls back to the code.
            Assert.Equal(new[] { "Stock A", "600000" }, nodes.Select(n => n.Name));
            Assert.Equal(new[] { 2.5, -1.5 }, nodes.Select(n => n.NodeValue));
            // Traced: the tile value -1.5 gives weight 1.5, the size of the change without its
            // sign.
            Assert.Equal(1.5, nodes[1].NodeWeight);
            // The tile's Extension holds a security string that parses back to the member's code.
            Assert.Equal("600000", Privotec.Core.Security.FromString(nodes[1].Extension).Code);
        }

        [Fact]
        public async Task BonusRankingRanksTheIndustriesByDividendYieldAndFillsItsColumns()
        {
            // The sort ranks 881001 (3.1) above 881002 (2.4). The realtime reply, echoing the
            // asked market, only gives 881001 a name and a value of 1.25 under data id 199112.
            var host = new TestHost(request => Method(request) == "requestsort"
                ? "{\"ResultList\":[{\"market\":\"48\",\"code\":\"881001\",\"value\":3.1},{\"market\":\"48\",\"code\":\"881002\",\"value\":2.4}]}"
                : "{\"ResultList\":[{\"market\":\"" + Sent(request).GetProperty("codelist")[0].GetProperty("market").GetString()
                    + "\",\"code\":\"881001\",\"name\":\"Banks\",\"data\":[{\"dataid\":199112,\"value\":1.25}]}]}");
            var viewModel = new IndustryBonusRankingViewModel(null, null, null);

            Assert.True(await viewModel.RequestDataAsync());

            var sort = Sent(host.Requests.First());
            Assert.Equal(Privotec.DataModel.Business.Blocks.ths_hszs_bk.id, sort.GetProperty("blockid").GetInt32());
            Assert.Equal("descend", sort.GetProperty("sort").GetString());
            var rows = viewModel.Table.TableViewModel.DataSource.GetData(0, 10).ToList();
            Assert.Equal(new[] { "881001", "881002" }, rows.Select(r => r.GetCellValue("Code")));
            Assert.Equal("Banks", rows[0].GetCellValue("Name"));
            // The ChangePercent column shows the realtime value 1.25, not the sort value 3.1. A
            // row without that value shows "--".
            Assert.Equal(1.25, rows[0].GetCellValue("ChangePercent"));
            Assert.Equal("--", rows[1].GetCellValue("ChangePercent"));
            // Row 1 maps back to the second ranked code.
            Assert.Equal("881002", viewModel.Table.GetSecurity(1, 0).Code);

            viewModel.Table.TableViewModel.DataSource.SetSort("ChangePercent", Privotec.Table.Core.Table.Sorting.SortDirection.Ascending);
            // Sorting ChangePercent ascending puts 881001, with 1.25, ahead of the "--" row.
            Assert.Equal("881001", viewModel.Table.TableViewModel.DataSource.GetData(0, 1).Single().GetCellValue("Code"));
        }

        [Fact]
        public async Task RankFrequencyOrdersTheTopRanksUpAndTheBottomRanksDown()
        {
            // Both replies list their blocks out of rank order, top as 2 then 1 and bottom as 99
            // then 98, to test the reordering.
            var top = "{\"status_code\":0,\"data\":{\"rank_blocks\":[{\"market\":\"48\",\"code\":\"881002\",\"name\":\"B\",\"rank\":2,\"on_board_num\":3},{\"market\":\"48\",\"code\":\"881001\",\"name\":\"A\",\"rank\":1,\"on_board_num\":5}]}}";
            var bottom = "{\"status_code\":0,\"data\":{\"rank_blocks\":[{\"market\":\"48\",\"code\":\"881009\",\"name\":\"Z\",\"rank\":99,\"on_board_num\":4},{\"market\":\"48\",\"code\":\"881008\",\"name\":\"Y\",\"rank\":98,\"on_board_num\":1}]}}";
            var host = new TestHost(onHttp: request => TestHost.HttpReply(Uri(request).Contains("block_num=-10") ? bottom : top));
            var service = new PrefabComponent.Business.BlockRotation.RankFrequencyDataService();

            // The last argument, -10, reaches the bottom request as block_num=-10. That is how the
            // callback tells the two requests apart.
            await service.RequestRankFrequencyDataAsync("industry_level_2", "zf", 5, 10, -10);

            Assert.All(host.HttpRequests, r => Assert.Contains("/hotspot/v1/on_board?type=industry_level_2&field=zf&days=5", Uri(r)));
            // Top ranks come out ascending (1, 2) and bottom ranks descending (99, 98), each row
            // holding a single block.
            Assert.Equal(new[] { "881001", "881002", "881009", "881008" }, service.Rankings.Select(row => row.Single().Code));
            Assert.Equal(new[] { 1, 2, 99, 98 }, service.RankList);
            // A cell asked for without a security renders as "--".
            Assert.Equal("--", ((Privotec.Table.ComparisonTable.ComparisonCellTextData)service.GetComparisonTableCellData(null, null, 0, 1)).Text);
        }

        [Fact]
        public async Task RotationHasADateColumnPerDayWithTheTopThenTheBottomRanks()
        {
            // The top reply has two dated lists plus an entry whose date cannot be parsed. The
            // bottom reply has a list only for the first date.
            var top = "{\"status_code\":0,\"data\":{\"data_list\":[{\"date\":\"2024-01-05\",\"block_list\":[{\"market\":\"48\",\"code\":\"881001\",\"name\":\"A\",\"info\":{\"values\":[2.5]}}]},"
                + "{\"date\":\"2024-01-04\",\"block_list\":[{\"market\":\"48\",\"code\":\"881002\",\"name\":\"B\"}]},{\"date\":\"bad\",\"block_list\":[]}]}}";
            var bottom = "{\"status_code\":0,\"data\":{\"data_list\":[{\"date\":\"2024-01-05\",\"block_list\":[{\"market\":\"48\",\"code\":\"881009\",\"name\":\"Z\",\"info\":{\"values\":[-3.0]}}]}]}}";
            var host = new TestHost(onHttp: request => TestHost.HttpReply(Uri(request).Contains("block_num=-10") ? bottom : top));
            var service = new PrefabComponent.Business.BlockRotation.RotationDataService();
            // The first sort-field menu entry; the URIs show it as field=zf.
            var field = PrefabComponent.Business.BlockRotation.BlockRotationMenuConfig.SortFieldMenuConfigs.First();

            await service.RequestRotationDataAsync("industry_level_2", field, 10, -10);

            Assert.All(host.HttpRequests, r => Assert.Contains("/hotspot/v1/hot_block_list?type=industry_level_2&field=zf&block_num=", Uri(r)));
            // Rows are ranks and columns are days. Row 0 holds each day's top block, and the
            // unparsable entry adds no column, so the row has exactly two.
            Assert.Equal(new[] { "881001", "881002" }, service.Rankings[0].Select(s => s.Code));
            Assert.Equal("881009", service.Rankings[1][0].Code);
            // The second day has no bottom list, so that cell of the bottom row is null.
            Assert.Null(service.Rankings[1][1]);
            // A filled cell becomes RotationCellData carrying the block's name.
            var cell = (PrefabComponent.Business.RotationCellData)service.GetComparisonTableCellData(service.Rankings[1][0], null, 1, 0);
            Assert.Equal("Z", cell.BlockName.Text);
            // A null block in the table renders as "--".
            Assert.Equal("--", ((Privotec.Table.ComparisonTable.ComparisonCellTextData)service.GetComparisonTableCellData(null, null, 1, 1)).Text);
        }
    }
}
