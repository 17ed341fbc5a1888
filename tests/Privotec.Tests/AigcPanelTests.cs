/*
 * Tests the services and view models behind the AIGC, stock table, net buy and money-flow panels.
 * TestHost answers each request with canned JSON, and each test checks both the request sent and
 * the parsed result. Where a view model's constructor builds WPF controls, the test runs its
 * service, table view model or axis rule instead. Replies that a test changes partway through come
 * from captured local strings, so reassigning a string changes what the next request gets.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrefabComponent.Business.AigcStockAnalysis;
using PrefabComponent.Components.AigcAShareBlockTableMini;
using PrefabComponent.Plugin.Interface;
using PrefabComponent.Util;
using Privotec.Core;
using Privotec.Util;
using Product.Voyager;
using Xunit;
using static Privotec.Tests.TestHost;

namespace Privotec.Tests
{
    /// <summary>
    /// The data paths of the AIGC stock analysis, AIGC stock table, GGT net buy and money-flow
    /// cloud panels, with the test playing the host. Where a view model builds WPF elements, the
    /// service or parser it calls is tested instead.
    /// </summary>
    public class AigcPanelTests : PanelContextTests
    {
        private static readonly Security Stock = Security.FromString("USZA300033");

        // AigcStockAnalysisPanelViewModel builds its title-bar controls in its constructor, so its
        // two services are tested here.
        [Fact]
        public async Task LimitReasonAsksTheStockAndDateAndReadsTheValueLists()
        {
            // Each value list holds the code, the date and then the value, so index 2 is what the
            // asserts read.
            var host = new TestHost(onHttp: request => TestHost.HttpReply(
                "{\"data\":{\"reasonKindList\":[{\"valueList\":[\"300033\",\"20240105\",\"AI\"]}],\"reasonrevealedList\":[{\"valueList\":[\"300033\",\"20240105\",\"orders\"]}]}}"));

            var reply = await LimitReasonService.FetchLimitReasonAsync(Stock, "20240105");

            var uri = Uri(host.HttpRequests.Single());
            Assert.Contains("code=300033", uri);
            Assert.Contains("date=20240105", uri);
            Assert.Equal("AI", reply.Data.ReasonKindList.Single().ValueList[2]);
            Assert.Equal("orders", reply.Data.ReasonRevealedList.Single().ValueList[2]);

            // A host with no HTTP handler, and then one replying with non-JSON text, both make the
            // service return null instead of throwing.
            new TestHost();
            Assert.Null(await LimitReasonService.FetchLimitReasonAsync(Stock, "20240105"));
            new TestHost(onHttp: request => TestHost.HttpReply("<html>"));
            Assert.Null(await LimitReasonService.FetchLimitReasonAsync(Stock, "20240105"));
        }

        [Fact]
        public async Task ShortWatchReadsEverySectionOfTheProfile()
        {
            var host = new TestHost(onHttp: request => TestHost.HttpReply(
                "{\"data\":{\"hot_rank\":{\"valueList\":[\"300033\",\"x\",12]},\"high_lights\":[{\"value\":\"leader\"}]," +
                "\"main_business\":{\"main_business\":\"software\"},\"most_profitable_business\":{\"data\":[{\"most_profitable_business\":\"finance IT\"}]}," +
                "\"concepts\":[{\"concept\":\"AI\"},{\"concept\":\"\"}],\"ultimate_controller\":{\"controller\":\"Yi\"}," +
                "\"region\":{\"data\":[{\"province\":\"Zhejiang\",\"city\":\"Hangzhou\"}]}}}"));

            var data = (await ShortWatchService.FetchShortWatchAsync(Stock)).Data;

            Assert.Contains("code=300033", Uri(host.HttpRequests.Single()));
            // The third item of hot_rank is a JSON number, so it is compared through ToString.
            Assert.Equal("12", data.HotRank.ValueList[2].ToString());
            Assert.Equal("leader", data.HighLights.Single().Value);
            Assert.Equal("software", data.MainBusiness.MainBusinessDescription);
            Assert.Equal("finance IT", data.MostProfitableBusiness.Data.Single().MostProfitableBusiness);
            // An empty concept name stays in the list as an empty string.
            Assert.Equal(new[] { "AI", "" }, data.Concepts.Select(c => c.ConceptName));
            Assert.Equal("Yi", data.UltimateController.Controller);
            Assert.Equal("Hangzhou", data.Region.Data.Single().City);

            new TestHost(onHttp: request => TestHost.HttpReply("{}"));
            // A reply with no data section gives a result whose Data is null.
            Assert.Null((await ShortWatchService.FetchShortWatchAsync(Stock)).Data);
        }

        // AigcStockTableContainerViewModel builds its title bar's controls; its table view model
        // runs here.
        [Fact]
        public async Task StockTableShowsTheLeadersOfTheBlockAndLinksTheFirstRow()
        {
            // In this sort reply 300033 ranks first with 9.9, then 600000. The host's lambda
            // captures this string, and reassigning it below changes the later sort replies.
            var sort = "{\"ResultList\":[{\"market\":\"33\",\"code\":\"300033\",\"value\":9.9},{\"market\":\"17\",\"code\":\"600000\",\"value\":3.2}]}";
            // The realtime quotes are asked once per market; only 300033 has them.
            var host = new TestHost(request => Method(request) == "requestsort" ? sort
                : !request.Contains("300033") ? "{\"ResultList\":[]}"
                : "{\"ResultList\":[{\"market\":\"33\",\"code\":\"300033\",\"name\":\"Tonghuashun\",\"data\":[{\"dataid\":10,\"value\":120.5},{\"dataid\":199112,\"value\":9.9}]}]}");
            var center = new UIPrefabApp.Widget.PrefabPluginMessageCenter();
            var cast = new List<IPluginMessage>();
            center.MessageReceived += cast.Add;
            // The message center is passed in so that the casting of the linked security can be
            // counted through MessageReceived.
            var table = new AigcAShareBlockTableMiniViewModel(null, center);
            Security linked = null;
            table.LinkSecuirtyChanged = s => linked = s;

            Assert.True(await table.RequestDataAsync());

            // The first request is the sort, which asks for descending order and RowCount rows.
            var sent = Sent(host.Requests.First());
            Assert.Equal("descend", sent.GetProperty("sort").GetString());
            Assert.Equal(AigcAShareBlockTableMiniViewModel.RowCount, sent.GetProperty("count").GetInt32());
            Assert.Equal(new[] { "300033", "600000" }, table.CurrentSecurities.Select(s => s.Code));
            var grid = table.QuotationTableVM.TableViewModel;
            grid.SetVisibleRows(0, 5);
            var rows = grid.GetVisibleRows();
            Assert.Equal("Tonghuashun", rows[0].GetCellValue("Name"));
            Assert.Equal(120.5, rows[0].GetCellValue("Latest"));
            Assert.Equal("600000", rows[1].GetCellValue("Name"));
            // 600000 has no quote, so its Name cell falls back to the code and its Latest cell is
            // NaN.
            Assert.True(double.IsNaN((double)rows[1].GetCellValue("Latest")));
            // After loading, the first row (300033) is linked in three places: the callback, the
            // table's LinkSecurity and one CastSecurityMessage.
            Assert.Equal("300033", linked.Code);
            Assert.Same(linked, table.QuotationTableVM.ConfigurationProperties.LinkSecurity);
            Assert.Same(linked, Assert.IsType<CastSecurityMessage>(Assert.Single(cast)).CastSecurity);

            // The user picks and scrolls to 600000; a refresh that moves it keeps both, casting nothing.
            grid.Select(1);
            grid.SetVisibleRows(1, 1);
            sort = "{\"ResultList\":[{\"market\":\"33\",\"code\":\"000001\",\"value\":9.9},{\"market\":\"33\",\"code\":\"300033\",\"value\":5},{\"market\":\"17\",\"code\":\"600000\",\"value\":3.2}]}";
            Assert.True(await table.RequestDataAsync());
            // 000001 enters at index 0, so 600000 moves from row 1 to row 2 and the selection
            // moves with it. The first visible index stays at 1, and the cast list holds two
            // messages.
            Assert.Equal((2, 1, 2), (grid.SelectedRows.Single(), grid.FirstVisibleRowIndex, cast.Count));
            // The link now names 600000, the selected row, and not the new top row 000001.
            Assert.Equal("600000", linked.Code);

            // A sort reply without a ResultList makes RequestDataAsync return false and keeps the
            // previous three securities. An empty list succeeds and clears them.
            sort = "{}";
            Assert.False(await table.RequestDataAsync());
            Assert.Equal(3, table.CurrentSecurities.Count);
            sort = "{\"ResultList\":[]}";
            Assert.True(await table.RequestDataAsync());
            Assert.Empty(table.CurrentSecurities);
        }

        // The money-flow cloud's double-click (MoneyFlowCloudViewModel.OnWordDoubleClicked) asks
        // the context for the page command, as the start registers it.
        [Fact]
        public void QuotationPageOfTheMainScreenSendsTheHostASwitchCode()
        {
            // Registering the interfaces lets the context serve IPageCommand. The event callback
            // receives each outgoing event as a pointer to a UTF-8 string.
            Singleton<PrivotecInterfaceHelper>.GetInstance().RegisterInterfaces();
            var sent = new List<string>();
            PrivotecContextImpl.GetInstance().EventService.RegesterEventCallBack(ptr => sent.Add(System.Runtime.InteropServices.Marshal.PtrToStringUTF8(ptr)));

            PrivotecContextHelper.PrivotecContext.GetInterface<Privotec.Context.IPageCommand>().MainScreen
                .GotoPage(Privotec.Context.PageLocations.QuotationPage, new Dictionary<string, object> { ["Security"] = Stock });

            // GotoPage to the quotation page with a Security turns into one switchcode event
            // carrying the market's OldIdOrNewMarket and the code.
            var sentEvent = Sent(sent.Single());
            Assert.Equal("switchcode", sentEvent.GetProperty("method").GetString());
            Assert.Equal(Stock.Market.OldIdOrNewMarket, sentEvent.GetProperty("parameters").GetProperty("market").GetString());
            Assert.Equal("300033", sentEvent.GetProperty("parameters").GetProperty("code").GetString());
        }

        // GgtNetBuyViewModel builds its charts (theme brushes) in its constructor; its interval
        // query is tested with the data access, and its value axis rule runs here.
        [Fact]
        public void NetBuyAxisWidensTheRangeSnapsToRoundTicksAndThinsThemToFitTheHeight()
        {
            // IsFullRangeOccupied is set before the bounds; the data range from -2e8 to 6e8 is
            // then laid out at two heights.
            var rule = new PrefabComponent.Business.YAxisScaleRule { IsFullRangeOccupied = true };
            rule.LowerBound = -2.0e8;
            rule.UpperBound = 6.0e8;

            // At height 400 the interval is 1e8, and the axis runs from -3e8 to 7e8, one interval
            // past each bound.
            rule.CalcAxis(400);
            Assert.Equal(-3e8, rule.MinAxixValue);
            Assert.Equal(7e8, rule.MaxAxixValue);
            Assert.Equal(1e8, rule.Interval);

            // Halving the height to 200 doubles the interval to 2e8.
            rule.CalcAxis(200);
            Assert.Equal(2e8, rule.Interval);

            // With a NaN upper bound there is no usable range, and the interval comes out as 0.
            rule.UpperBound = double.NaN;
            rule.CalcAxis(200);
            Assert.Equal(0, rule.Interval);
        }
    }
}
