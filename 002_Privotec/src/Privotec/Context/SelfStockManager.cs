/*
 * Manages the favourites list through JSON requests to DataCenterService. The add, remove and
 * fetch-all requests each carry a method name, and add and remove also carry a list of code/market
 * pairs. The fetched list is cached in _selfSecurity and fetched again only while _dirty is set.
 * _dirty starts true and is set again whenever the widget manager raises SelfStockChanged; the
 * handler then forwards that notification through three events. Add and remove only send requests
 * and touch neither the cache nor _dirty. The new-three-board group filters the same cached list
 * by market.
 */
using Privotec.Core;
using Privotec.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Garnonex.DataAccessImpl.Instructure.request;
using Garnonex.DataAccessImpl.Instructure;
using Privotec.DataModel.Business;


namespace Privotec.Context
{
    /// <summary>
    /// 自选股改变的通知参数
    /// </summary>
    public class SelfStockChangedEventArgs
    {
        /// <summary>
        /// 新增的自选股
        /// </summary>
        public IEnumerable<Security> Added { get; set; }

        /// <summary>
        /// 减少的自选股
        /// </summary>
        public IEnumerable<Security> Removed { get; set; }
    }

    /// <summary>
    /// One wire entry: "code" comes from Security.Code.ToString() and "market" from
    /// Market.OldIdOrNewMarket, both as strings.
    /// </summary>
    internal class SelfCodeInfo
    {
        [System.Text.Json.Serialization.JsonPropertyName("code")]
        public string Code { get; set; }

        [System.Text.Json.Serialization.JsonPropertyName("market")]
        public string Market { get; set; }

    }

    /// <summary>
    /// 添加股票请求数据
    /// </summary>
    internal class PrivotecSelfStockAddInfo
    {
       
        /// <summary>
        /// Serializes as {"method":"AddPrivotecSelfStock","codelist":[{"code":…,"market":…}]}.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("method")]
        public string Method { get; set; } = "AddPrivotecSelfStock";

        [System.Text.Json.Serialization.JsonPropertyName("codelist")]
        public List<SelfCodeInfo> CodeList { get; set; } = new List<SelfCodeInfo>();

        /// <summary>
        /// Adds one entry per security in enumeration order; an empty sequence gives an empty
        /// codelist.
        /// </summary>
        public PrivotecSelfStockAddInfo(IEnumerable<Security> securities)
        {
            foreach(var item in securities)
            {
                CodeList.Add(new SelfCodeInfo { Code = item.Code.ToString(), Market = item.Market.OldIdOrNewMarket });
            }
        }

        public PrivotecSelfStockAddInfo(Security security)
        {
            CodeList.Add(new SelfCodeInfo { Code = security.Code.ToString(), Market = security.Market.OldIdOrNewMarket });
        }


    }

    /// <summary>
    /// 删除股票请求数据
    /// </summary>
    internal class PrivotecSelfStockDelInfo
    {

        /// <summary>
        /// Same shape as the add request, differing only in the method name.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("method")]
        public string Method { get; set; } = "DelPrivotecSelfStock";

        [System.Text.Json.Serialization.JsonPropertyName("codelist")]
        public List<SelfCodeInfo> CodeList { get; set; } = new List<SelfCodeInfo>();

        public PrivotecSelfStockDelInfo(IEnumerable<Security> securities)
        {
            foreach (var item in securities)
            {
                CodeList.Add(new SelfCodeInfo { Code = item.Code.ToString(), Market = item.Market.OldIdOrNewMarket });
            }
        }

        public PrivotecSelfStockDelInfo(Security security)
        {
            CodeList.Add(new SelfCodeInfo { Code = security.Code.ToString(), Market = security.Market.OldIdOrNewMarket });
        }

    }

    /// <summary>
    /// 查询单支股票是否在自选股里面请求数据
    /// </summary>
    internal class PrivotecSelfStockQueryInfo
    {

        /// <summary>
        /// Same shape again, with a codelist holding a single security.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("method")]
        public string Method { get; set; } = "QueryPrivotecSelfStock";

        [System.Text.Json.Serialization.JsonPropertyName("codelist")]
        public List<SelfCodeInfo> CodeList { get; set; } = new List<SelfCodeInfo>();

        public PrivotecSelfStockQueryInfo(Security security)
        {
            CodeList.Add(new SelfCodeInfo { Code = security.Code.ToString(), Market = security.Market.OldIdOrNewMarket });
        }

    }

    /// <summary>
    /// 获取全部自选股请求数据
    /// </summary>
    internal class PrivotecSelfStockGetAllInfo
    {

        /// <summary>
        /// Carries only the method name; the reply is read as SelfStockResult.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("method")]
        public string Method { get; set; } = "GetAllPrivotecSelfStock";

    }

    /// <summary>
    /// 自选股管理
    /// </summary>
    internal class SelfStockManager : Singleton<SelfStockManager>, ISelfStockManager
    {
        /// <summary>
        /// _lockObj lets only one thread rebuild the cache at a time. _dirty is volatile so the
        /// unlocked first check sees writes made by the change handler on other threads.
        /// </summary>
        private readonly object _lockObj = new object();
        private volatile bool _dirty = true;

        private List<Security> _selfSecurity = new List<Security>();

        /// <summary>
        /// Subscribes to the widget manager at construction, so the first SelfStockChanged after
        /// that marks the cache dirty.
        /// </summary>
        internal SelfStockManager()
        {
            SecurityGroup = new UserDefinedSecurityGroup(GetSecurities);
            NewTreeBoardSelfStockGroup = new UserDefinedSecurityGroup(GetNewThreeBoardSecurities);
            // Handlers that read through these groups go through GetSecurities, so they share the
            // cache and its dirty flag.
            UIPrefabApp.WidgetManager.SelfStockChanged += SelfStock_SelfStockChanged; //添加自选股变化监听
        }

        /// <summary>
        /// 自选股Block
        /// </summary>
        public Block Block => Blocks.my_favourite;

        /// <summary>
        /// 全部自选股组
        /// </summary>
        public IReadOnlySecurityGroup SecurityGroup { get; private set; }

        /// <summary>
        /// 自选股中的新三板股票
        /// </summary>
        public IReadOnlySecurityGroup NewTreeBoardSelfStockGroup { get; private set; }

        /// <summary>
        /// 自选股最大数量
        /// </summary>
        public int MaxCountOfSecurityInBlock { get => 3000; }

        /// <summary>
        /// 市场是否属于新三板
        /// </summary>
        private static bool MarketIsNewThreeBoard(Market market) => market.IsOneOf(Markets.NewThreeBoardA, Markets.NewThreeBoardT, Markets.NewThreeBoardB, Markets.NewThreeBoardIndex);

        /// <summary>
        /// 获取新三板自选股股票
        /// </summary>
        private List<Security> GetNewThreeBoardSecurities() => GetSecurities().Where(item => MarketIsNewThreeBoard(item.Market)).ToList();

        /// <summary>
        /// 自选股列表有变化
        /// </summary>
        public event Action SecurityListChanged;

        /// <summary>
        /// Raised with the sender and the added and removed sequences taken straight from the
        /// change arguments; either sequence may be null if the sender left it unset.
        /// </summary>
        public event Action<object, IEnumerable<Security>, IEnumerable<Security>> OnSecurityChanged;//增、删用此消息
        public event Action<object> OnAllSecuritiesChanged;
        public event Action<object> OnSecuritiesOrderChanged;//调整顺序用此消息

        /// <summary>
        /// 添加股票到自选股
        /// </summary>
        public void AddSecurities(IEnumerable<Security> securities, bool addToBegin)
        {
            // Returns without awaiting the request, and addToBegin is not part of the payload. The
            // cache stays as it is until a SelfStockChanged notification sets _dirty.
            var requestInfo = new PrivotecSelfStockAddInfo(securities);
            var requestJsonInfo = System.Text.Json.JsonSerializer.Serialize(requestInfo);
            var res = DataCenterService.Instance.InvokeRequest(requestJsonInfo);
        }

        public void AddSecurity(Security security, bool addToBegin)
        {
            var requestInfo = new PrivotecSelfStockAddInfo(security);
            var requestJsonInfo = System.Text.Json.JsonSerializer.Serialize(requestInfo);
            var res = DataCenterService.Instance.InvokeRequest(requestJsonInfo);
        }

        /// <summary>
        /// Goes through GetSecurities, so a dirty cache triggers a blocking fetch first; membership
        /// uses Security's equality.
        /// </summary>
        public bool Contains(Security security)
        {
            return GetSecurities().Contains(security);
        }

        /// <summary>
        /// 获取所有股票
        /// </summary>
        public async Task<List<Security>> GetAllSecurities()
        {
            if (_dirty)
            {
                // Double-checked: the second test inside the lock stops threads that waited on the
                // lock from fetching again after another thread has refreshed the cache.
                lock (_lockObj)
                {
                    if (_dirty)
                    {
                        // Cleared before the request is sent, so a change notification that
                        // arrives during the fetch sets it again and forces the next call to
                        // fetch.
                        _dirty = false;
                        var ret = new List<Security>();
                        var requestInfo = new PrivotecSelfStockGetAllInfo();
                        var requestJsonInfo = System.Text.Json.JsonSerializer.Serialize(requestInfo);
                        // Result blocks inside the lock until the request completes. The method
                        // has no await, so the task it returns is already complete.
                        var dataResponse = DataCenterService.Instance.InvokeRequest(requestJsonInfo).Result as DataResponse;
                        if (dataResponse is not null)
                        {
                            var result = System.Text.Json.JsonSerializer.Deserialize<SelfStockResult>(dataResponse.JSonString);
                            // A null body or null ResultList caches an empty list. A reply that is
                            // not a DataResponse skips this block and also caches an empty list.
                            if (result is null || result.ResultList is null) { _selfSecurity = ret; return ret; }
                            foreach (var item in result.ResultList)
                            {
                                // Market.Parse converts the market string before
                                // Security.FromString pairs it with the code.
                                var security = Security.FromString(Market.Parse(item.Market), item.Code);
                                ret.Add(security);
                            }
                        }
                        _selfSecurity = ret;
                    }
                }
            }
            // Returns the cached list instance itself, so every caller shares one list.
            return _selfSecurity;

        }

        public Task<IEnumerable<SelfStockVersion>> GetAllVersions()
        {
            return null;
        }

        /// <summary>
        /// Same fetch-and-cache logic as GetAllSecurities, returning the list directly.
        /// </summary>
        public List<Security> GetSecurities()
        {
            if (_dirty)
            {
                lock (_lockObj)
                {
                    if (_dirty)
                    {
                        _dirty = false;
                        var ret = new List<Security>();
                        var requestInfo = new PrivotecSelfStockGetAllInfo();
                        var requestJsonInfo = System.Text.Json.JsonSerializer.Serialize(requestInfo);
                        var dataResponse = DataCenterService.Instance.InvokeRequest(requestJsonInfo).Result as DataResponse;
                        if (dataResponse is not null)
                        {
                            var result = System.Text.Json.JsonSerializer.Deserialize<SelfStockResult>(dataResponse.JSonString);
                            if (result is null || result.ResultList is null) { _selfSecurity = ret; return ret; }
                            foreach (var item in result.ResultList)
                            {
                                var security = Security.FromString(Market.Parse(item.Market), item.Code);
                                ret.Add(security);
                            }
                        }
                        _selfSecurity = ret;
                    }
                }
            }
            return _selfSecurity;

        }

        public void MoveSecuritiesAfter(Security refSecurity, IEnumerable<Security> securities)
        {
            
        }

        public void MoveSecuritiesBefore(Security refSecurity, IEnumerable<Security> securities)
        {
            
        }

        /// <summary>
        /// 将指定的股票从自选股列表中移除
        /// </summary>
        public void RemoveSecurities(IEnumerable<Security> securities)
        {
            // Like the add methods, sends the request without awaiting it and leaves the cache and
            // _dirty untouched.
            var requestInfo = new PrivotecSelfStockDelInfo(securities);
            var requestJsonInfo = System.Text.Json.JsonSerializer.Serialize(requestInfo);
            var res = DataCenterService.Instance.InvokeRequest(requestJsonInfo);
        }

        public void RemoveSecurity(Security security)
        {
            var requestInfo = new PrivotecSelfStockDelInfo(security);
            var requestJsonInfo = System.Text.Json.JsonSerializer.Serialize(requestInfo);
            var res = DataCenterService.Instance.InvokeRequest(requestJsonInfo);
        }

        public Task<bool> RevertSelfStockTo(SelfStockVersion version)
        {
            return null;
        }

        /// <summary>
        /// Sets _dirty first, so handlers that read the list get fresh data. It then raises the
        /// add/remove, all-changed and order-changed events in that order; SecurityListChanged is
        /// not raised here.
        /// </summary>
        public void SelfStock_SelfStockChanged(object sender, SelfStockChangedEventArgs args)
        {
            _dirty = true;
            OnSecurityChanged?.Invoke(sender, args.Added, args.Removed);
            OnAllSecuritiesChanged?.Invoke(sender);
            OnSecuritiesOrderChanged?.Invoke(sender);
        }

        /// <summary>
        /// ResultList binds to a JSON property named "ResultList", and each item reads "code" and
        /// "market".
        /// </summary>
        public class SelfStockResult
        {
            public List<SelfCodeInfo> ResultList { get; set; } = new List<SelfCodeInfo>();
        }

    }
}
