using System.Linq;
using MaybeAbnormalFluctuation.Models;
using MaybeAbnormalFluctuation.ViewModels;
using Newtonsoft.Json;
using RiseFallStatistics.Models;
using RiseFallStatistics.ViewModels;
using Xunit;

namespace Privotec.Tests
{
    /// <summary>
    /// The data paths of the panels of issue 8b that run without WPF: a reply as the models parse
    /// it, to the rows the panel shows.
    /// </summary>
    public class AbnormalAndRiseFallPanelTests
    {
        [Fact]
        public void AbnormalFluctuationReplyBecomesTableRows()
        {
            var json = "{\"status_code\":0,\"status_msg\":\"ok\",\"data\":{\"total\":1,\"page\":1,\"size\":100,\"data\":[" +
                "{\"hq_code\":\"300033\",\"hq_market\":\"SZ\",\"hq_sub_market\":\"USZA\",\"security_name\":\"X\",\"price_change_ratio\":0.05," +
                "\"trigger_change_ratio\":0.07,\"trigger_rule_id\":2,\"inr_deviation\":0.12,\"inr_deviation_days\":3,\"trigger_date\":\"2024-01-05\",\"is_triggered\":1}]}}";
            var reply = JsonConvert.DeserializeObject<ApiResponse<MaybeAbnormalFluctuationDatas>>(json);
            var viewModel = new MaybeAbnormalFluctuationViewModel(null, null, null);

            viewModel.ShowPage(reply.Data);
            viewModel.Table.TableViewModel.SetVisibleRows(0, 10);

            var row = viewModel.Table.TableViewModel.GetVisibleRows().Single();
            var model = (AbnormalFluctuationModel)row.SourceObject;
            Assert.Equal(new Privotec.Core.Security("USZA", "300033"), model.ToSecurity());
            Assert.Equal(0.07, row.GetCellValue("PriceChangeRatioTrigger"));
            Assert.Equal(true, row.GetCellValue("IsRuleTriggered"));
            Assert.Equal("2", model.RuleDescription);
            Assert.DoesNotContain(viewModel.Table.TableViewModel.Columns, c => c.ColumnId == "Market" || c.ColumnId == "DayDeviation");
        }

        [Fact]
        public void HongKongRiseFallReplyBecomesBarsWithTheirShares()
        {
            var json = "{\"status_code\":0,\"data\":{\"increase_ranges\":[{\"range\":\">5%\",\"count\":30},{\"range\":\"0-5%\",\"count\":20}]," +
                "\"decline_ranges\":[{\"range\":\"0-5%\",\"count\":40}],\"zero_range\":10}}";
            var reply = System.Text.Json.JsonSerializer.Deserialize<HkRiseFallResponse>(json);
            var viewModel = new RiseFallStatisticsViewModel(null, null, null);

            viewModel.ShowHongKong(reply.data);

            Assert.Equal(new[] { "涨", "涨", "平", "跌" }, viewModel.Bars.Select(b => b.Group));
            Assert.Equal(new[] { 30.0, 20.0, 10.0, 40.0 }, viewModel.Bars.Select(b => b.Percent));
            Assert.Equal(Privotec.UI.BrushKeys.Green6, viewModel.Bars.Last().BrushKey);
        }
    }
}
