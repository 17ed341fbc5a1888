/*
 * A singleton facade over StateOwnedEnterpriseDataService, and the entry point the rest of the
 * code calls for enterprise data. Each public method awaits the matching data-service method and
 * returns its result unchanged, so exceptions from that layer reach the caller as-is.
 * EnterpriseDataBundle groups one enterprise's details, and its news, merger and concept members
 * start non-null so an unfilled part shows as empty.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Privotec.Context;
using Privotec.Util;
using PrefabComponent.Util;
using PrefabComponent.ViewModel;
using StateOwnedReform.Models;

namespace StateOwnedReform.Services
{
    /// <summary>
    /// 国资改革企业服务 - 业务逻辑层
    /// </summary>
    public class StateOwnedEnterpriseService : Singleton<StateOwnedEnterpriseService>
    {
        private static ILogger PrefabLogger => PrivotecContextHelper.PrivotecContext?.GetInterface<ILogger>();
        /// <summary>
        /// Created with this service, so every call below goes through this one data-service
        /// instance.
        /// </summary>
        private readonly StateOwnedEnterpriseDataService _dataService = new();

        /// <summary>
        /// 获取所有国资改革企业 - 异步版本
        /// </summary>
        /// <returns>国资改革企业列表</returns>
        public async Task<List<StateOwnedCompany>> GetAllEnterprisesAsync()
        {
            // Awaiting adds no handling: results and exceptions pass straight through.
            return await _dataService.GetAllEnterprisesAsync();
        }

        /// <summary>
        /// 获取指定企业的相关新闻 - 异步版本
        /// </summary>
        /// <param name="enterpriseName">企业名称</param>
        /// <returns>企业相关新闻列表</returns>
        public async Task<List<NewsItem>> GetEnterpriseNewsAsync(string enterpriseName)
        {
            return await _dataService.GetEnterpriseNewsAsync(enterpriseName);
        }

        /// <summary>
        /// 获取指定企业的并购历史 - 异步版本
        /// </summary>
        /// <param name="enterpriseName">企业名称</param>
        /// <returns>企业并购事件时间线列表</returns>
        public async Task<List<TimeLineItem>> GetEnterpriseMergerEventsAsync(string enterpriseName)
        {
            return await _dataService.GetEnterpriseMergerEventsAsync(enterpriseName);
        }

        /// <summary>
        /// 获取指定企业的并购历史 - 通过企业ID
        /// </summary>
        /// <param name="enterpriseId">企业ID</param>
        /// <returns>企业并购事件时间线列表</returns>
        public async Task<List<TimeLineItem>> GetEnterpriseMergerEventsByIdAsync(string enterpriseId)
        {
            // Looks events up by enterprise id, whereas GetEnterpriseMergerEventsAsync takes a
            // name.
            return await _dataService.GetEnterpriseMergerEventsByIdAsync(enterpriseId);
        }

        /// <summary>
        /// 获取指定企业的概念板块信息（含涨跌数据）
        /// </summary>
        /// <param name="enterpriseName">企业名称</param>
        /// <returns>概念板块数据（CompanyName为nullable，仅当有概念数据时才非空）</returns>
        public async Task<Workflow16531Content> GetConceptStocksAsync(string enterpriseName)
        {
            // This overload returns one enterprise's concept data; the parameterless overload
            // below returns every enterprise's data keyed by symbol.
            return await _dataService.GetConceptStocksAsync(enterpriseName);
        }

        /// <summary>
        /// 获取所有企业的概念板块字典（通过Symbol索引）
        /// </summary>
        /// <returns>Symbol→概念数据的字典</returns>
        public async Task<Dictionary<string, Workflow16531Content>> GetConceptStocksAsync()
        {
            // Per its summary, callers look up an enterprise by symbol in the returned dictionary.
            return await _dataService.GetConceptStocksAsync();
        }

        /// <summary>
        /// 获取热门企业列表 - 异步版本
        /// </summary>
        /// <returns>热门企业列表</returns>
        public async Task<List<StateOwnedCompany>> GetHotEnterprisesAsync()
        {
            // The hot list comes straight from the data service; this layer adds no filtering of
            // its own.
            return await _dataService.GetHotEnterprisesAsync();
        }
        /// <summary>
        /// 获取企业详情页数据集合 - 一次性获取所有详情数据
        /// </summary>
        /// <param name="enterpriseName">企业名称</param>
        /// <returns>企业详情数据集合</returns>
        public async Task<EnterpriseDataBundle> GetEnterpriseDataBundleAsync(string enterpriseName)
        {
            // Returns an EnterpriseDataBundle whose unset News, MergerEvents and ConceptStocks
            // remain empty defaults, not null.
            return await _dataService.GetEnterpriseDataBundleAsync(enterpriseName);
        }
    }

    /// <summary>
    /// 企业数据集合 - 聚合企业详情页所需的所有数据
    /// </summary>
    public class EnterpriseDataBundle
    {
        /// <summary>
        /// 企业基本信息
        /// </summary>
        public StateOwnedCompany Enterprise { get; set; }

        /// <summary>
        /// 企业新闻列表
        /// </summary>
        public List<NewsItem> News { get; set; } = new List<NewsItem>();

        /// <summary>
        /// 并购事件列表
        /// </summary>
        public List<TimeLineItem> MergerEvents { get; set; } = new List<TimeLineItem>();

        /// <summary>
        /// 概念板块信息
        /// </summary>
        public Workflow16531Content ConceptStocks { get; set; } = new();
    }
}
