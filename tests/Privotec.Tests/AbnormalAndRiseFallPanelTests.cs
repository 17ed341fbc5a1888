/*
 * Runs three panel data paths through a TestHost that answers each HTTP request with a fixed JSON
 * body. Each test then checks both the request URI and what the panel exposes. The
 * abnormal-fluctuation test changes its reply partway through by reassigning the captured body
 * string. The forecast test picks its reply from the request URI, so one host answers two calls
 * made one after the other.
 */
using System.Linq;
using System.Threading.Tasks;
using MaybeAbnormalFluctuation.Models;
using MaybeAbnormalFluctuation.ViewModels;
using PrefabComponent.Business.PerformanceForcast.Services;
using RiseFallStatistics.ViewModels;
using Xunit;
using static Privotec.Tests.TestHost;

namespace Privotec.Tests
{
    /// <summary>
    /// The data paths of the abnormal-fluctuation, rise/fall and performance-forecast panels, with
    /// the test playing the host: the request sent, the reply as the panel shows it.
    /// </summary>
    public class AbnormalAndRiseFallPanelTests : PanelContextTests
    {
        [Fact]
        public async Task AbnormalFluctuationAsksAPageAndShowsItsRows()
        {
            // The one row has a trigger_change_ratio (0.07) that differs from its
            // price_change_ratio (0.05), so the later cell check shows which field feeds the
            // trigger column.
            var body = "{\"status_code\":0,\"status_msg\":\"ok\",\"data\":{\"total\":1,\"page\":1,\"size\":100,\"data\":[" +
                "{\"hq_code\":\"300033\",\"hq_market\":\"SZ\",\"hq_sub_market\":\"USZA\",\"security_name\":\"X\",\"price_change_ratio\":0.05," +
                "\"trigger_change_ratio\":0.07,\"trigger_rule_id\":2,\"inr_deviation\":0.12,\"inr_deviation_days\":3,\"trigger_date\":\"2024-01-05\",\"is_triggered\":1}]}}";
            var host = new TestHost(onHttp: request => TestHost.HttpReply(body));
            var viewModel = new MaybeAbnormalFluctuationViewModel(null, null, null);

            await viewModel.RequestDataAsync();
            // Rows are read through a visible window, so a window starting at row 0 is set before
            // GetVisibleRows; it takes in the single row.
            viewModel.Table.TableViewModel.SetVisibleRows(0, 10);

            Assert.EndsWith("/abnormal_fluctuation/v1/list?page=1&size=100", Uri(host.HttpRequests.Single()));
            var row = viewModel.Table.TableViewModel.GetVisibleRows().Single();
            var model = (AbnormalFluctuationModel)row.SourceObject;
            // The security comes from hq_sub_market and hq_code, not from hq_market.
            Assert.Equal(new Privotec.Core.Security("USZA", "300033"), model.ToSecurity());
            Assert.Equal(0.07, row.GetCellValue("PriceChangeRatioTrigger"));
            // An is_triggered of 1 reads as true, and trigger_rule_id 2 becomes the rule
            // description "2".
            Assert.Equal(true, row.GetCellValue("IsRuleTriggered"));
            Assert.Equal("2", model.RuleDescription);
            Assert.DoesNotContain(viewModel.Table.TableViewModel.Columns, c => c.ColumnId == "Market" || c.ColumnId == "DayDeviation");

            // The host's lambda reads body on each call, so this reassignment gives the next
            // request an error status; after that request the table holds no rows.
            body = "{\"status_code\":-1,\"status_msg\":\"closed\"}";
            await viewModel.RequestDataAsync();
            Assert.Equal(0, viewModel.Table.TableViewModel.TotalCount);
        }

        [Fact]
        public async Task HongKongRiseFallAsksItsMarketAndShowsBarsWithTheirShares()
        {
            var host = new TestHost(onHttp: request => TestHost.HttpReply("{\"status_code\":0,\"data\":{\"increase_ranges\":[{\"range\":\">5%\",\"count\":30},{\"range\":\"0-5%\",\"count\":20}]," +
                "\"decline_ranges\":[{\"range\":\"0-5%\",\"count\":40}],\"zero_range\":10}}"));
            var viewModel = new RiseFallStatisticsViewModel(null, null, null);
            // TypeIndex 1 in the loaded config sends the request to the Hong Kong distribution
            // endpoint, as the URI check below confirms.
            viewModel.LoadConfig("{\"TypeIndex\":1}");

            await viewModel.RequestDataAsync();

            Assert.EndsWith("/rise_fall/v1/hk_distribution", Uri(host.HttpRequests.Single()));
            Assert.Equal(new[] { "涨", "涨", "平", "跌" }, viewModel.Bars.Select(b => b.Group));
            // The counts 30, 20, 10 and 40 add up to 100, so each share equals its count. The bars
            // run rises first, then the flat zero_range, then falls, and the last bar (a fall)
            // gets Green6.
            Assert.Equal(new[] { 30.0, 20.0, 10.0, 40.0 }, viewModel.Bars.Select(b => b.Percent));
            Assert.Equal(Privotec.UI.BrushKeys.Green6, viewModel.Bars.Last().BrushKey);
        }

        [Fact]
        public async Task PerformanceForecastReadsTheLatestRowsThenTheReportsOfOneStock()
        {
            // Only the /latest path gets a row; every other request, here the history one, gets
            // status 1 with the message "none".
            var host = new TestHost(onHttp: request => TestHost.HttpReply(Uri(request).Contains("/latest")
                ? "{\"status_code\":0,\"data\":[{\"code\":\"300033\",\"marketId\":\"33\",\"name\":\"X\",\"forecastType\":\"preview\",\"parentHolderNetProfit\":1.5e8}]}"
                : "{\"status_code\":1,\"status_msg\":\"none\"}"));

            var latest = await PerformanceDataService.QueryLatestAsync();
            // The history query is built from the latest row's security, so its URI carries
            // marketId 33 as market and 300033 as code.
            var history = await PerformanceDataService.QueryHistoryAsync(latest.Data.Single().Security);

            Assert.EndsWith("/performance_forecast/v1/latest", Uri(host.HttpRequests.First()));
            Assert.True(latest.Data.Single().IsPreviewType);
            Assert.Equal(1.5e8, latest.Data.Single().ParentHolderNetProfit);
            Assert.EndsWith("/history?market=33&code=300033", Uri(host.HttpRequests.Last()));
            Assert.Equal(("none", 0), (history.ErrorMessage, history.Data.Count));
        }
    }
}
