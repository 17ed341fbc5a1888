using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PrefabComponent.Model;
using static PrefabComponent.Util.PrivotecContextHelper;

namespace PrefabComponent.Service
{
    /// <summary>
    /// The series a multi-indicator chart knows (field of ChartDataItem, legend name, colour key,
    /// format); the converter keeps only data points of these series. LoadAsync fetches them over
    /// the host's HTTP provider.
    /// </summary>
    public static class ChartDataService
    {
        // This library chose this address; the path sits beside the
        // limit-strength service of the same host.
        private const string URL = "http://quotes.example/fuyao/pc_privotec_ztjj/market_statistic/v1/chart_data";

        public static List<ChartSeriesConfig> SeriesConfigs { get; } = new List<ChartSeriesConfig>
        {
            new ChartSeriesConfig(nameof(ChartDataItem.LimitUp), "涨停数", "Red6", DataFormat.Integer),
            new ChartSeriesConfig(nameof(ChartDataItem.LimitDown), "跌停数", "Green6", DataFormat.Integer),
            new ChartSeriesConfig(nameof(ChartDataItem.Open), "炸板数", "Cyan6", DataFormat.Integer),
            new ChartSeriesConfig(nameof(ChartDataItem.CloseRatio), "封板率", "Gold6", DataFormat.Percentage),
            new ChartSeriesConfig(nameof(ChartDataItem.FlatPlate), "平盘数", "Pink6", DataFormat.Integer),
            new ChartSeriesConfig(nameof(ChartDataItem.Continuous), "连板数", "Yellow6", DataFormat.Integer),
            new ChartSeriesConfig(nameof(ChartDataItem.MaxContinuous), "最高连板", "Orange6", DataFormat.Integer),
            new ChartSeriesConfig(nameof(ChartDataItem.SseGains), "上证涨幅", "Blue6", DataFormat.Percentage),
            new ChartSeriesConfig(nameof(ChartDataItem.YesterdayGains), "昨日涨停表现", "Purple6", DataFormat.Percentage),
        };

        /// <summary>
        /// Fetches the days of the request (dates as yyyyMMdd) and gives a point per day and known
        /// series; a reply whose code is not 0, an empty reply or a failed request is an error.
        /// </summary>
        public static async Task<ChartDataResult> LoadAsync(ChartDataRequest request)
        {
            try
            {
                var url = $"{URL}?start_date={request.StartDate:yyyyMMdd}&end_date={request.EndDate:yyyyMMdd}&column={request.Column}&order={request.Order}";
                var text = await PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpGetStringAsync(url, new Dictionary<string, string>());
                var reply = JsonConvert.DeserializeObject<ChartDataApiResponse>(text);
                if (reply?.Code != 0)
                {
                    return ChartDataResult.Error(reply?.Message);
                }
                var points = new List<ProcessedDataPoint>();
                foreach (var item in reply.Data ?? new List<ChartDataItem>())
                {
                    if (!DateTime.TryParseExact(item.Date, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                    {
                        continue;
                    }
                    foreach (var config in SeriesConfigs)
                    {
                        var field = typeof(ChartDataItem).GetProperty(config.FieldName);
                        if (field != null)
                        {
                            points.Add(new ProcessedDataPoint { Date = date, SeriesName = config.SeriesName, Value = Convert.ToDouble(field.GetValue(item)), Format = config.Format });
                        }
                    }
                }
                return ChartDataResult.Success(points);
            }
            catch (Exception ex)
            {
                return ChartDataResult.Error(ex.Message);
            }
        }
    }
}
