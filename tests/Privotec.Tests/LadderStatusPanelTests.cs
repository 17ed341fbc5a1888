/*
 * Three tests drive panel view models against a TestHost whose callbacks map each sent request to
 * a canned JSON reply, by its method or its HTTP URI. Each test first registers the program's
 * interfaces, then builds the view model with null arguments. Where a message center is passed, a
 * CastSecurityMessage sent through it picks the stock. Each test then refreshes or loads the view
 * model and reads back both the requests the host recorded and the properties the view model
 * filled from the replies.
 */
using System.Linq;
using System.Threading.Tasks;
using PrefabComponent.Business;
using PrefabComponent.Components.AigcConnectLimitLadder;
using PrefabComponent.Plugin.Interface;
using Privotec.Core;
using Privotec.Util;
using UIPrefabApp.Widget;
using Xunit;
using static Privotec.Tests.TestHost;

namespace Privotec.Tests
{
    /// <summary>
    /// The data paths of the limit-up ladder, trading-status, interpretation and abnormal-list
    /// panels, with the test playing the host.
    /// </summary>
    public class LadderStatusPanelTests
    {
        /// <summary>
        /// Registers the interfaces of the PrivotecInterfaceHelper singleton. Each test calls this
        /// before it creates its host and view model.
        /// </summary>
        private static void UseContext()
        {
            Singleton<Product.Voyager.PrivotecInterfaceHelper>.GetInstance().RegisterInterfaces();
        }

        [Fact]
        public async Task LadderSortsByBoardsNamesTheStocksAndGroupsThemIntoRungs()
        {
            UseContext();
            // The sort reply ranks four codes with board values 3, 1, 1 and 0, and the realtime
            // reply names them A to D. Any other method gets a null reply.
            var host = new TestHost(request => Method(request) switch
            {
                "requestsort" => "{\"ResultList\":[{\"market\":\"33\",\"code\":\"300033\",\"value\":3},{\"market\":\"33\",\"code\":\"300059\",\"value\":1}," +
                                 "{\"market\":\"33\",\"code\":\"300750\",\"value\":1},{\"market\":\"33\",\"code\":\"000001\",\"value\":0}]}",
                "requestrealtime" => "{\"ResultList\":[{\"market\":\"33\",\"code\":\"300033\",\"name\":\"A\",\"data\":[]},{\"market\":\"33\",\"code\":\"300059\",\"name\":\"B\",\"data\":[]}," +
                                     "{\"market\":\"33\",\"code\":\"300750\",\"name\":\"C\",\"data\":[]},{\"market\":\"33\",\"code\":\"000001\",\"name\":\"D\",\"data\":[]}]}",
                _ => null
            });
            var viewModel = new AigcConnectLimitLadderViewModel(null, null, null);

            await viewModel.RefreshAsync();
            await viewModel.RefreshAsync();

            // Only the first requestsort sent is checked: it must ask for data id 1008 in
            // descending order.
            var sort = Sent(host.Requests.First(r => Method(r) == "requestsort"));
            Assert.Equal(1008u, sort.GetProperty("sortdataid").GetUInt32());
            Assert.Equal("descend", sort.GetProperty("sort").GetString());
            // Traced: the values 3, 1, 1 and 0 give one rung of 3 boards and one rung of 1 board.
            // The code with value 0 appears in neither rung.
            Assert.Equal(new[] { 3, 1 }, viewModel.Levels.Select(l => l.Boards));
            Assert.Equal("A", viewModel.Levels[0].Items.Single().Name);
            // Within a rung, stocks keep the sort order (300059 before 300750), and each name
            // comes from the realtime reply for the same code.
            Assert.Equal(new[] { "B", "C" }, viewModel.Levels[1].Items.Select(i => i.Name));
            Assert.Equal("300059", viewModel.Levels[1].Items[0].Security.Code);
        }

        [Fact]
        public async Task TradingStatusAsksTheHostForAuctionTradeAndTradeDateOfTheCastSecurity()
        {
            UseContext();
            // Both RPC replies echo the market the request sent. The auction check answers 0 and
            // the trade check answers 1, and the HTTP reply marks a trading day with its trade
            // date.
            var host = new TestHost(request =>
            {
                var sent = Sent(request);
                var market = sent.GetProperty("market").GetString();
                return sent.GetProperty("method").GetString() switch
                {
                    "isautiontime" => "{\"Result\":{\"market\":\"" + market + "\",\"code\":\"300033\",\"data\":0}}",
                    "istradetime" => "{\"Result\":{\"market\":\"" + market + "\",\"code\":\"300033\",\"data\":1}}",
                    _ => null
                };
            }, request => TestHost.HttpReply("{\"status_code\":0,\"data\":{\"is_tradingday\":true,\"trade_date\":\"20240105\"}}"));
            var messages = new PrefabPluginMessageCenter();
            var viewModel = new TradingStatusViewModel(null, null, messages);

            // The cast sets the security before the refresh, so every request the refresh sends
            // must carry code 300033.
            messages.CastMessageToGroup(new CastSecurityMessage(Security.FromString("USZA300033")));
            await viewModel.RefreshAsync();

            Assert.All(host.Requests, r => Assert.Equal("300033", Sent(r).GetProperty("code").GetString()));
            // With auction 0 and trade 1, the status text is the trading one.
            Assert.Equal("交易中", viewModel.StatusText);
            Assert.Equal("20240105", viewModel.TradeDate);
        }

        [Fact]
        public async Task InterpretationShowsTheProfileOfTheCastStockAndClearsOnAFailedStatus()
        {
            UseContext();
            // The profile reply succeeds at both levels, with error_code 0 and an inner
            // status_code 0, and holds one concept.
            var reply = "{\"reason\":\"ok\",\"error_code\":0,\"result\":{\"status_code\":0,\"status_msg\":\"\",\"data\":{\"market\":\"SZ\",\"symbol\":\"300033\"," +
                        "\"corp\":{\"industry_name\":\"Software\",\"optimal_business\":\"Data\",\"business\":\"Terminals\",\"concept_list\":[{\"name\":\"AI\",\"reason\":\"models\"}]}}}}";
            // The HTTP callback reads the captured reply variable on each call, so reassigning it
            // later changes what the host answers.
            var host = new TestHost(onHttp: request => TestHost.HttpReply(reply));
            var messages = new PrefabPluginMessageCenter();
            var viewModel = new AIInterpretationViewModel(null, null, messages);

            messages.CastMessageToGroup(new CastSecurityMessage(Security.FromString("USZA300033")));
            // The load started by the cast is not awaited here. The test instead polls up to 100
            // times at 20 ms, about 2 seconds, until a concept arrives.
            for (var i = 0; i < 100 && viewModel.Concepts.Count == 0; i++)
            {
                await Task.Delay(20);
            }

            // The profile is requested by the cast stock's code at the end of the URI.
            Assert.EndsWith("/info/300033", Sent(host.HttpRequests.Last()).GetProperty("uri").GetString());
            Assert.Equal("Software", viewModel.IndustryName);
            Assert.Equal("Terminals", viewModel.Business);
            Assert.Equal("models", viewModel.Concepts.Single().Reason);

            // Only the inner status_code turns to 1. The explicit LoadAsync that follows must then
            // clear the industry name and the concept list.
            reply = reply.Replace("\"status_code\":0", "\"status_code\":1");
            await viewModel.LoadAsync();
            Assert.Null(viewModel.IndustryName);
            Assert.Empty(viewModel.Concepts);
        }
    }
}
