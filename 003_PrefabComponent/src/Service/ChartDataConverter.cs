/*
 * Turns lists of ProcessedDataPoint into ChartItemModel objects for OxyPlot charts, and also
 * summarizes, checks and generates such lists. ConvertToChartItems picks one of two grouping
 * paths. Both paths look up each series name in ChartDataService.SeriesConfigs, drop names with no
 * matching config, and share the helpers ConvertToOxyDataPoints, GetOxyColor and
 * CreateLabelFormatter. The static ColorMapping table is built from theme brushes before the class
 * is first used, and it turns a config's ColorKey into an OxyColor. GetDataStatistics and
 * ValidateData only read the point list and the series configs.
 */
using Privotec.UI;
using OxyPlot;
using PrefabComponent.Model;
using PrefabComponent.Prefab.Component;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrefabComponent.Service
{
    /// <summary>
    /// 图表数据转换服务
    /// 将数据点转换为图表所需的格式
    /// </summary>
    public static class ChartDataConverter
    {
        /// <summary>
        /// 颜色键与OxyPlot颜色的映射
        /// </summary>
        private static readonly Dictionary<string, OxyColor> ColorMapping = new Dictionary<string, OxyColor>
        {
            { "Red6", OxyColorExtension.ToOxyColor(Theme.Brushes[BrushKeys.Red6], BrushKeys.Red6) },
            { "Green6", OxyColorExtension.ToOxyColor(Theme.Brushes[BrushKeys.Green6], BrushKeys.Green6) },
            { "Cyan6", OxyColorExtension.ToOxyColor(Theme.Brushes[BrushKeys.Cyan6], BrushKeys.Cyan6) },
            { "Gold6", OxyColorExtension.ToOxyColor(Theme.Brushes[BrushKeys.Gold6], BrushKeys.Gold6) },
            { "Pink6", OxyColorExtension.ToOxyColor(Theme.Brushes[BrushKeys.Pink6], BrushKeys.Pink6) },
            { "Yellow6", OxyColorExtension.ToOxyColor(Theme.Brushes[BrushKeys.Yellow6], BrushKeys.Yellow6) },
            { "Orange6", OxyColorExtension.ToOxyColor(Theme.Brushes[BrushKeys.Orange6], BrushKeys.Orange6) },
            { "Blue6", OxyColorExtension.ToOxyColor(Theme.Brushes[BrushKeys.Blue6], BrushKeys.Blue6) },
            { "Purple6", OxyColorExtension.ToOxyColor(Theme.Brushes[BrushKeys.Purple6], BrushKeys.Purple6) }
        };

        /// <summary>
        /// 从数据点转换为图表数据项列表
        /// </summary>
        public static List<ChartItemModel> ConvertToChartItems(List<ProcessedDataPoint> dataPoints, bool groupBySeries = true)
        {
            // Null and empty input both return an empty list instead of throwing, so callers get
            // zero charts.
            if (dataPoints == null || dataPoints.Count == 0)
            {
                return new List<ChartItemModel>();
            }

            // True gives one chart per series name; false gives one chart per DataFormat, holding
            // every configured series of that format.
            if (groupBySeries)
            {
                return ConvertGroupedBySeries(dataPoints);
            }
            else
            {
                return ConvertMixedFormat(dataPoints);
            }
        }

        /// <summary>
        /// 按系列分组转换
        /// </summary>
        private static List<ChartItemModel> ConvertGroupedBySeries(List<ProcessedDataPoint> dataPoints)
        {
            var chartItems = new List<ChartItemModel>();

            // 按系列分组
            var seriesGroups = dataPoints.GroupBy(dp => dp.SeriesName);

            // GroupBy keeps the order in which series names first appear in dataPoints, so charts
            // follow input order rather than config order.
            foreach (var group in seriesGroups)
            {
                var seriesName = group.Key;
                // When several configs share a name, the first one wins; a series with no config
                // produces no chart at all.
                var seriesConfig = ChartDataService.SeriesConfigs.FirstOrDefault(c => c.SeriesName == seriesName);

                if (seriesConfig != null)
                {
                    var chartItem = new ChartItemModel
                    {
                        Title = seriesConfig.SeriesName
                    };

                    // 转换数据点
                    var oxyPoints = ConvertToOxyDataPoints(group.ToList());
                    // A null key, or a key that is not in ColorMapping, falls back to gray.
                    var oxyColor = GetOxyColor(seriesConfig.ColorKey);

                    // 添加图例项
                    chartItem.AddLegendItem(
                        seriesName: seriesConfig.SeriesName,
                        color: oxyColor,
                        dataPoints: oxyPoints,
                        suffix: $"Series_{seriesConfig.FieldName}",
                        level: chartItems.Count + 1,
                        labelFormatter: CreateLabelFormatter(seriesConfig.Format)
                    );

                    // 设置Y轴格式化器
                    chartItem.YAxisLabelFormatter = CreateLabelFormatter(seriesConfig.Format);

                    // The chart is added only after AddLegendItem, because level was computed as
                    // chartItems.Count + 1. For the third kept series, two items already exist, so
                    // its level is 3; skipped series do not advance the count.
                    chartItems.Add(chartItem);
                }
            }

            return chartItems;
        }

        /// <summary>
        /// 混合格式转换（每个图表包含多个不同格式的系列）
        /// </summary>
        private static List<ChartItemModel> ConvertMixedFormat(List<ProcessedDataPoint> dataPoints)
        {
            var chartItems = new List<ChartItemModel>();

            // 按格式分组，每种格式一个独立图表
            var formatGroups = dataPoints.GroupBy(dp => dp.Format);

            // Formats come in first-seen order, and every format gets a chart. If none of a
            // format's series has a config, an empty chart that has only a Y-axis formatter is
            // still added.
            foreach (var formatGroup in formatGroups)
            {
                var format = formatGroup.Key;
                var chartItem = new ChartItemModel();

                // 在同一格式组内按系列分组
                var seriesInFormat = formatGroup.GroupBy(dp => dp.SeriesName);

                foreach (var seriesGroup in seriesInFormat)
                {
                    var seriesName = seriesGroup.Key;
                    var seriesConfig = ChartDataService.SeriesConfigs.FirstOrDefault(c => c.SeriesName == seriesName);

                    // Each matched series overwrites Title, so the chart keeps the name of the
                    // last matched series in the format group.
                    if (seriesConfig != null)
                    {
                        // 设置图表标题为第一个系列的名字
                        chartItem.Title = seriesConfig.SeriesName;

                        var oxyPoints = ConvertToOxyDataPoints(seriesGroup.ToList());
                        var oxyColor = GetOxyColor(seriesConfig.ColorKey);

                        // Every series in one chart gets the same level, for example 1 for all
                        // series of the first format. The per-point formatter is null here; only
                        // the format-wide Y-axis formatter set below applies.
                        chartItem.AddLegendItem(
                            seriesName: seriesConfig.SeriesName,
                            color: oxyColor,
                            dataPoints: oxyPoints,
                            suffix: $"Format_{format}",
                            level: chartItems.Count + 1,
                            labelFormatter: null
                        );
                    }
                }

                // 设置Y轴格式化器
                chartItem.YAxisLabelFormatter = CreateLabelFormatter(format);

                chartItems.Add(chartItem);
            }

            return chartItems;
        }

        /// <summary>
        /// 转换为OxyPlot数据点
        /// </summary>
        internal static List<DataPoint> ConvertToOxyDataPoints(List<ProcessedDataPoint> processedPoints)
        {
            return processedPoints
                .OrderBy(dp => dp.Date)
                .Select(dp => new DataPoint(
                    OxyPlot.Axes.DateTimeAxis.ToDouble(dp.Date),
                    dp.Value
                ))
                .ToList();
        }

        /// <summary>
        /// 获取OxyPlot颜色
        /// </summary>
        internal static OxyColor GetOxyColor(string colorKey)
        {
            // The null check comes first because Dictionary.TryGetValue throws on a null key.
            return colorKey != null && ColorMapping.TryGetValue(colorKey, out var oxyColor)
                ? oxyColor
                : OxyColors.Gray;
        }

        /// <summary>
        /// 创建标签格式化器
        /// </summary>
        internal static Func<double, string> CreateLabelFormatter(DataFormat format)
        {
            // Integer rounds 12.6 to "13". Percentage appends a sign without scaling, so 3.456
            // shows as "3.46%". Any other format gives two decimals, for example "3.46".
            return format switch
            {
                DataFormat.Integer => value => $"{value:F0}",
                DataFormat.Percentage => value => $"{value:F2}%",
                _ => value => $"{value:F2}"
            };
        }

        /// <summary>
        /// 获取图表数据统计信息
        /// </summary>
        public static Dictionary<string, object> GetDataStatistics(List<ProcessedDataPoint> dataPoints)
        {
            // Unlike the converters, empty input yields a dictionary holding an Error entry rather
            // than an empty result.
            if (dataPoints == null || dataPoints.Count == 0)
            {
                return new Dictionary<string, object> { { "Error", "No data points" } };
            }

            var stats = new Dictionary<string, object>
            {
                ["TotalPoints"] = dataPoints.Count,
                ["SeriesCount"] = dataPoints.Select(dp => dp.SeriesName).Distinct().Count(),
                ["DateRange"] = $"{dataPoints.Min(dp => dp.Date):yyyy-MM-dd} to {dataPoints.Max(dp => dp.Date):yyyy-MM-dd}"
            };

            // 按系列统计
            var seriesStats = dataPoints
                .GroupBy(dp => dp.SeriesName)
                .ToDictionary(
                    g => g.Key,
                    g => new
                    {
                        Count = g.Count(),
                        Min = g.Min(dp => dp.Value),
                        Max = g.Max(dp => dp.Value),
                        Avg = g.Average(dp => dp.Value),
                        Format = g.First().Format.ToString()
                    }
                );

            // Each series entry is an anonymous-type object. Its Format comes from the first point
            // of the group, so a series with mixed formats reports only that first one.
            stats["SeriesStats"] = seriesStats;

            return stats;
        }

        /// <summary>
        /// 验证数据点
        /// </summary>
        public static List<string> ValidateData(List<ProcessedDataPoint> dataPoints)
        {
            // Errors accumulate across all checks, and an empty list means every check passed.
            var errors = new List<string>();

            if (dataPoints == null || dataPoints.Count == 0)
            {
                errors.Add("No data points provided");
                return errors;
            }

            // 检查日期范围
            var dates = dataPoints.Select(dp => dp.Date).Distinct().OrderBy(d => d).ToList();
            // A single distinct date, for example every point on the same day, adds this error,
            // but the later checks still run.
            if (dates.Count < 2)
            {
                errors.Add("Insufficient date range");
            }

            // 检查系列完整性
            var expectedSeries = ChartDataService.SeriesConfigs.Select(c => c.SeriesName).ToList();
            var actualSeries = dataPoints.Select(dp => dp.SeriesName).Distinct().ToList();
            // Except lists configured names that are absent from the data; series present in the
            // data but not configured are not reported.
            var missingSeries = expectedSeries.Except(actualSeries).ToList();

            if (missingSeries.Any())
            {
                errors.Add($"Missing series: {string.Join(", ", missingSeries)}");
            }

            // 检查数值有效性
            var invalidPoints = dataPoints.Where(dp => double.IsNaN(dp.Value) || double.IsInfinity(dp.Value)).ToList();
            // Counts every point whose value is NaN, positive infinity or negative infinity.
            if (invalidPoints.Any())
            {
                errors.Add($"Found {invalidPoints.Count} invalid values");
            }

            return errors;
        }
        /// <summary>
        /// 创建示例数据（用于演示）
        /// </summary>
        public static List<ProcessedDataPoint> CreateSampleData(DateTime startDate, DateTime endDate)
        {
            var dataPoints = new List<ProcessedDataPoint>();
            // The fixed seed makes every call produce the same value sequence, so the same date
            // range always yields identical sample data.
            var random = new Random(42);

            // endDate is inclusive, and the time of day carried by startDate is kept on every
            // point. If startDate is after endDate, the result is an empty list.
            for (var date = startDate; date <= endDate; date = date.AddDays(1))
            {
                // 跳过周末
                if (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday)
                {
                    continue;
                }

                foreach (var seriesConfig in ChartDataService.SeriesConfigs)
                {
                    // Integer gives whole numbers from 10 to 99, Percentage gives values in [-5,
                    // 5), and any other format gives values in [0, 100).
                    double value = seriesConfig.Format switch
                    {
                        DataFormat.Integer => random.Next(10, 100),
                        DataFormat.Percentage => (random.NextDouble() - 0.5) * 10,
                        _ => random.NextDouble() * 100
                    };

                    // One point per configured series per weekday, so five weekdays with three
                    // configs give fifteen points.
                    dataPoints.Add(new ProcessedDataPoint
                    {
                        Date = date,
                        SeriesName = seriesConfig.SeriesName,
                        Value = value,
                        Format = seriesConfig.Format
                    });
                }
            }

            return dataPoints;
        }
    }
}
