/*
 * Turns workflow and news responses into view-model lists for the enterprise pages. Each workflow
 * result carries its own JSON string, which is deserialized through the IJsonHelper taken from the
 * Privotec context; if the context or helper is absent, content comes back null and that result is
 * skipped. Company rows, a symbol-keyed concept dictionary and one symbol's newest-first M&A
 * timeline all come from workflow results, while news items are limited to two years before server
 * time. The class keeps no state of its own, so its methods may be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using PrefabComponent.Util;
using PrefabComponent.Util.Tools.Helpers;
using PrefabComponent.ViewModel;
using StateOwnedReform.Models;
using Privotec.UI;
using Privotec.Context;
using Privotec.Context.Tools;

namespace StateOwnedReform.Services
{
    /// <summary>
    /// 数据解析服务 - 负责将YAPI工作流返回的JSON数据解析为强类型模型
    /// </summary>
    public class DataParsingService
    {
        /// <summary>
        /// Resolved on every access and may be null, so every log call uses ?. and logging is
        /// silently skipped without a context.
        /// </summary>
        private static ILogger PrefabLogger => PrivotecContextHelper.PrivotecContext?.GetInterface<ILogger>();
        #region 工作流数据解析

        /// <summary>
        /// 解析工作流18204数据 - 国资改革企业基础信息
        /// </summary>
        /// <param name="response">YAPI工作流响应</param>
        /// <returns>国资改革企业列表</returns>
        public List<StateOwnedCompany> ParseWorkflow18204Data(YapiWorkflowResponse response)
        {
            var result = new List<StateOwnedCompany>();

            // A missing response, data block or list yields an empty list rather than null, so
            // callers can always iterate the result.
            if (response?.Data?.ResultList == null)
            {
                return result;
            }

            foreach (var item in response.Data.ResultList)
            {
                try
                {
                    // A deserialization exception lands in the catch below and only this item is
                    // lost; the loop continues with the next result.
                    var content = PrivotecContextHelper.PrivotecContext?.GetInterface<IJsonHelper>()?.DeserializeObjectByString<Workflow18204Content>(item.Content);
                    if (content == null || string.IsNullOrEmpty(item.Symbol))
                    {
                        continue;
                    }

                    // Empty sector or controller values become "--" so the UI never shows a blank
                    // cell.
                    var company = new StateOwnedCompany
                    {
                        Symbol = item.Symbol,
                        CompanyName = item.Symbol,
                        BusinessSector = string.IsNullOrEmpty(content.CoreBusinessSegment) ? "--" : content.CoreBusinessSegment,
                        ControllingShareholder = string.IsNullOrEmpty(content.ActualController) ? "--" : content.ActualController,
                        IsHot = ConvertHotCompanyFlag(content.HotCompany),
                        NewsCompanyName = content.NewsCompanyName
                    };

                    result.Add(company);
                }
                catch (Exception ex)
                {
                    // Logs the raw Content string with the error so the payload that failed can be
                    // inspected.
                    PrefabLogger?.Error($"解析工作流18204数据失败: {ex.Message}, 数据: {item.Content}");
                }
            }

            return result;
        }

        /// <summary>
        /// 解析工作流16531数据 - 概念板块、东财AP
        /// </summary>
        /// <param name="response">YAPI工作流响应</param>
        /// <returns>通过Symbol索引的概念板块数据字典</returns>
        public Dictionary<string, Workflow16531Content> ParseWorkflow16531Data(YapiWorkflowResponse response)
        {
            var dict = new Dictionary<string, Workflow16531Content>();

            if (response?.Data?.ResultList == null)
            {
                return dict;
            }

            foreach (var item in response.Data.ResultList)
            {
                // This loop has no try/catch, so an exception thrown while deserializing any one
                // item leaves the method instead of skipping the item.
                var content = PrivotecContextHelper.PrivotecContext?.GetInterface<IJsonHelper>()?.DeserializeObjectByString<Workflow16531Content>(item.Content);
                if (string.IsNullOrEmpty(item?.Symbol) == false)
                {
                    // A company with no concept entries gets no dictionary key at all.
                    if (content == null || content.ConceptClassification?.Any() != true)
                    {
                        continue;
                    }

                    // Capacity is set to the source count as an upper bound, since filtering can
                    // only remove entries.
                    var filteredContent = new Workflow16531Content 
                    {CompanyName = item.Symbol, ConceptClassification = new List<ConceptClassificationData>(content.ConceptClassification.Count) };
                    foreach (var k in content.ConceptClassification)
                    {
                        if (string.IsNullOrEmpty(k.ConceptName))
                        {
                            continue;
                        }

                        if (k.RelatedStocks?.Any() != true)
                        {
                            continue;
                        }

                        // Replaces the deserialized list in place, keeping only stocks with
                        // non-empty MarketId, StockName and StockCode. For example, three stocks
                        // with one missing StockCode leave two; if none survive, the check below
                        // skips the whole concept.
                        k.RelatedStocks =
                            k.RelatedStocks.Where(stock => 
                                string.IsNullOrEmpty(stock.MarketId) == false &&
                                string.IsNullOrEmpty(stock.StockName) == false &&
                                string.IsNullOrEmpty(stock.StockCode) == false
                            ).ToList();
                        if (k.RelatedStocks?.Any() != true)
                        {
                            continue;
                        }

                        filteredContent.ConceptClassification.Add(new ConceptClassificationData
                        {
                            ConceptName = k.ConceptName,
                            RelatedStocks = k.RelatedStocks
                        });
                    }

                    // The indexer means a repeated symbol overwrites the earlier entry instead of
                    // throwing. A symbol whose concepts were all filtered out still gets an entry
                    // with an empty list.
                    dict[item.Symbol] = filteredContent;
                }
            }

            return dict;
        }

        /// <summary>
        /// 解析并购事件数据 - 转换为时间线数据
        /// </summary>
        /// <param name="response">YAPI工作流响应</param>
        /// <param name="companyName">企业名称</param>
        /// <returns>并购时间线数据列表</returns>
        public List<TimeLineItem> ParseMergerEvents(YapiWorkflowResponse response, string companyName)
        {
            var events = new List<TimeLineItem>();

            if (response?.Data?.ResultList == null)
            {
                return events;
            }

            foreach (var item in response.Data.ResultList)
            {
                try
                {
                    var content = PrivotecContextHelper.PrivotecContext?.GetInterface<IJsonHelper>()?.DeserializeObjectByString<Workflow18204Content>(item.Content);
                    // Every result is deserialized before the symbol test, and the companyName
                    // argument is compared with Symbol by exact, case-sensitive equality.
                    if (item.Symbol != companyName || content?.MaEvent == null)
                    {
                        continue;
                    }

                    foreach (var evt in content.MaEvent)
                    {
                        // An event needs a parsable time and a non-empty name and content;
                        // progress is optional. DateTime.TryParse uses the current culture, so the
                        // same string can parse differently on other machines.
                        if (DateTime.TryParse(evt.EventTime, out var eventDate) &&
                            !string.IsNullOrEmpty(evt.EventName) &&
                            !string.IsNullOrEmpty(evt.EventContent))
                        {
                            // The brush keys give each timeline entry the same fixed colours, and
                            // every entry starts collapsed.
                            var timeLineItem = new TimeLineItem
                            {
                                Date = eventDate,
                                Title = evt.EventName,
                                Content = FormatEventContent(evt.EventContent, evt.EventProgress),
                                IsExpanded = false, // 默认不展开
                                // 设置时间轴样式
                                TextColor = BrushKeys.Gray8,
                                ExpandTextColor = BrushKeys.Blue6,
                                LineColorKey = BrushKeys.Gray6,
                                TitleColorKey = BrushKeys.Gray9
                            };

                            events.Add(timeLineItem);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Events added before the exception stay in the list; only the rest of this
                    // result is lost.
                    PrefabLogger?.Error($"解析并购事件失败: {ex.Message}");
                }
            }

            // 按时间排序，最新的在前面
            events = events.OrderByDescending(item => item.Date).ToList();

            // Sorting covers events from all matching results, so a symbol repeated across results
            // yields one merged, newest-first timeline.
            return events;
        }
        #endregion

        #region SOE新闻数据解析

        /// <summary>
        /// Recomputed from the server time on every read, two years back. There is no null check on
        /// the context here, so without it this throws; ParseNewsData's outer catch then returns an
        /// empty list.
        /// </summary>
        private long TwoYearsAgo => PrivotecHelper.DateTimeToUnixTimeStamp(PrivotecContextHelper.PrivotecContext.DataAccessor.ContextProvider.ServerTime.AddYears(-2));
        /// <summary>
        /// 解析SOE新闻数据 - 转换为新闻列表项
        /// </summary>
        /// <param name="response">SOE新闻响应</param>
        /// <returns>新闻列表项集合</returns>
        public List<NewsItem> ParseNewsData(SoeNewsResponse response)
        {
            var newsItems = new List<NewsItem>();

            try
            {
                // A null response gives null != 0, which is true, so it returns early before
                // touching Data. Any non-zero status code also yields an empty list.
                if (response?.StatusCode != 0 || response.Data?.ContentList == null)
                {
                    return newsItems;
                }

                // 计算两年前的时间戳（秒）
                var twoYearsAgo = TwoYearsAgo;

                // The cutoff was read once before the loop, so every item is judged against the
                // same instant.
                foreach (var item in response.Data.ContentList)
                {
                    try
                    {
                        // 过滤：只保留两年内的数据
                        if (item.CreateTime < twoYearsAgo)
                        {
                            continue;
                        }

                        // 确保有必要的数据
                        if (string.IsNullOrEmpty(item.BizId) || string.IsNullOrEmpty(item.Title))
                        {
                            continue;
                        }

                        // DateTimeOffset.FromUnixTimeSeconds has a zero offset, so both the
                        // displayed day and the day in the URL are the UTC calendar day, not the
                        // local one. The tag text and colours are the same for every item.
                        var newsItem = new NewsItem
                        {
                            Title = item.Title,
                            Time = DateTimeOffset.FromUnixTimeSeconds(item.CreateTime).DateTime.ToString("yyyy-MM-dd"),
                            TagName = "[资讯]", // 固定标签
                            TagForeground = BrushKeys.Blue5,
                            TextForeground = BrushKeys.C2,
                            TimeForeground = BrushKeys.C3,
                            Url = GenerateNewsUrl(item.BizId, item.CreateTime)
                        };

                        newsItems.Add(newsItem);
                    }
                    catch (Exception ex)
                    {
                        // One malformed item is logged and skipped, leaving the remaining items in
                        // the result.
                        PrefabLogger?.Error($"解析单条新闻失败: {ex.Message}");
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-item loop, such as reading TwoYearsAgo, and
                // still returns whatever items were collected.
                PrefabLogger?.Error($"解析SOE新闻数据失败: {ex.Message}");
            }

            return newsItems;
        }
        #endregion

        #region 数据合并和处理

        /// <summary>
        /// 合并所有工作流数据，构建完整的国资改革企业对象
        /// </summary>
        /// <param name="workflow18204Response">工作流18204响应</param>
        /// <returns>合并后的企业数据列表</returns>
        public List<StateOwnedCompany> MergeEnterpriseData(YapiWorkflowResponse workflow18204Response)
        {
            // Only the workflow response's company rows are built here; no other workflow is
            // merged in.
            try
            {
                // 解析工作流18204数据
                var companies = ParseWorkflow18204Data(workflow18204Response);

                // 简化版本：只返回基本企业信息

                return companies;
            }
            catch (Exception ex)
            {
                PrefabLogger?.Error($"合并企业数据失败: {ex.Message}");
                // Unlike the parsers, this method rethrows after logging, and a bare throw keeps
                // the original stack trace for the caller.
                throw;
            }
        }
        #endregion

        #region 私有辅助方法

        /// <summary>
        /// 转换热门企业标识 - 将字符串标识转换为布尔值
        /// </summary>
        /// <param name="hotCompanyValue">YAPI返回的热门公司标识字符串</param>
        /// <returns>布尔值，true=热门企业，false=普通企业</returns>
        private bool ConvertHotCompanyFlag(string hotCompanyValue)
        {
            // YAPI数据格式: "hotcompany": "热门公司" 或 "hotcompany": ""
            return hotCompanyValue == "热门公司";
        }

        /// <summary>
        /// 生成新闻详情URL
        /// </summary>
        /// <param name="bizId">新闻ID</param>
        /// <param name="createTime">创建时间戳</param>
        /// <returns>新闻详情URL</returns>
        private string GenerateNewsUrl(string bizId, long createTime)
        {
            // 根据时间戳生成日期格式 yyyyMMdd
            var dateString = DateTimeOffset.FromUnixTimeSeconds(createTime).DateTime.ToString("yyyyMMdd");

            // 生成新闻详情URL
            return $"https://news-portal.example/field/v1/{dateString}/{bizId}.shtml";
        }

        /// <summary>
        /// 格式化事件内容 - 结合时间轴的Content和SubContent显示
        /// </summary>
        /// <param name="eventContent">事件内容</param>
        /// <param name="eventProgress">事件进度</param>
        /// <returns>格式化后的内容</returns>
        private string FormatEventContent(string eventContent, string eventProgress)
        {
            // A null event content shows as "--", although ParseMergerEvents only calls this with
            // non-empty content.
            var content = eventContent ?? "--";
            if (!string.IsNullOrEmpty(eventProgress))
            {
                // Progress is appended on its own line, so ("A", "done") gives "A\n事件进度: done",
                // and an empty progress leaves "A" unchanged.
                content += $"\n事件进度: {eventProgress}";
            }

            return content;
        }
        #endregion
    }
}
