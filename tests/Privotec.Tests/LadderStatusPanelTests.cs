using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using PrefabComponent.Components.AigcConnectLimitLadder;
using PrefabComponent.Util;
using Xunit;

namespace Privotec.Tests
{
    /// <summary>
    /// The data paths of the limit-up ladder, trading-status, interpretation and abnormal-list
    /// panels, with the test playing the host.
    /// </summary>
    public class LadderStatusPanelTests
    {
        private static string Method(string json) => JsonDocument.Parse(json).RootElement.GetProperty("method").GetString();

        private static void UseContext()
        {
            PrivotecContextHelper.PrivotecContext = Product.Voyager.PrivotecContextImpl.GetInstance();
        }

        [Fact]
        public async Task LadderSortsByBoardsNamesTheStocksAndGroupsThemIntoRungs()
        {
            UseContext();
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

            var sort = JsonDocument.Parse(host.Requests.First(r => Method(r) == "requestsort")).RootElement;
            Assert.Equal(1008u, sort.GetProperty("sortdataid").GetUInt32());
            Assert.Equal("descend", sort.GetProperty("sort").GetString());
            Assert.Equal(new[] { 3, 1 }, viewModel.Levels.Select(l => l.Boards));
            Assert.Equal("A", viewModel.Levels[0].Items.Single().Name);
            Assert.Equal(new[] { "B", "C" }, viewModel.Levels[1].Items.Select(i => i.Name));
            Assert.Equal("300059", viewModel.Levels[1].Items[0].Security.Code);
        }
    }
}
