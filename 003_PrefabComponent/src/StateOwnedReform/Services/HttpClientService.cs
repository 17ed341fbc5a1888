/*
 * Posts requests to the workflow and news endpoints through the Privotec context's HttpProvider
 * and deserializes the replies with its IJsonHelper. Workflow queries send a form-encoded id,
 * while news searches send a JSON body under a path segment. That body and segment can be produced
 * by BuildSoeNewsRequest and ComputeMd5Hash. The request body is built and sent within one call,
 * with no connection state held between calls.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using PrefabComponent.Util;
using StateOwnedReform.Models;
using Privotec.Context;
using Privotec.Context.Tools;

namespace StateOwnedReform.Services
{
    /// <summary>
    /// HTTP客户端服务 - 处理YAPI工作流和SOE新闻API调用
    /// </summary>
    public class HttpClientService
    {
        private static ILogger PrefabLogger => PrivotecContextHelper.PrivotecContext?.GetInterface<ILogger>();
        /// <summary>
        /// Base hosts; each method appends a fixed path to one of them.
        /// </summary>
        private readonly string _yapiBaseUrl = "http://workflow-api.example";
        private readonly string _soeNewsBaseUrl = "http://news-gateway.example";

        // 重试配置
        private readonly int _maxRetryCount = 3;
        private readonly TimeSpan _baseRetryDelay = TimeSpan.FromSeconds(1);

        /// <summary>
        /// 查询YAPI工作流
        /// </summary>
        /// <param name="workflowId">工作流ID</param>
        /// <returns>工作流响应</returns>
        public async Task<YapiWorkflowResponse> QueryWorkflowAsync(int workflowId)
        {
            string url = $"{_yapiBaseUrl}/platform/aicontent/v1/query";

            // The workflow id travels as a form field named workflow_id, not in the URL.
            var formData = new FormUrlEncodedContent(new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("workflow_id", workflowId.ToString())
            });

            var headers = new Dictionary<string, string>
            {
                {"User-Agent","tyb"}
            };

            // The context is used here without ?., so a missing context throws to the caller, and
            // errors raised by HttpProvider are not caught in this class.
            var responseString = await PrivotecContextHelper.PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpPostStringAsync(url, formData,"", headers);

            // Returns null when the context or JSON helper is unavailable, in addition to whatever
            // the helper returns for an empty or unreadable reply.
            return PrefabComponent.Util.PrivotecContextHelper.PrivotecContext?.GetInterface<IJsonHelper>()?.DeserializeObjectByString<YapiWorkflowResponse>(responseString);
        }

        /// <summary>
        /// 搜索SOE新闻
        /// </summary>
        /// <param name="enterpriseHash">企业MD5哈希值</param>
        /// <param name="request">搜索请求</param>
        /// <returns>SOE新闻响应</returns>
        public async Task<SoeNewsResponse> SearchNewsAsync(string enterpriseHash, SoeNewsRequest request)
        {
            string url = $"{_soeNewsBaseUrl}/proxy/soe_news/v1/search/title/{enterpriseHash}";

            var json = PrefabComponent.Util.PrivotecContextHelper.PrivotecContext?.GetInterface<IJsonHelper>()?.SerializeObjectByModel(request);

            // The using disposes the content only after the awaited post below has finished with
            // it.
            using var content = new StringContent(json);
            // Replaces StringContent's default text/plain type so the server reads the body as
            // JSON.
            content.Headers.ContentType =
                new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");

            // 设置特定请求头
            var headers = new Dictionary<string, string>
            {
                {"User-Agent","tyb"},
                { "Accept-Encoding", "gzip" }
            };

            var responseString = await PrivotecContextHelper.PrivotecContext.DataAccessor.DataProviders.HttpProvider.HttpPostStringAsync(url, content, "", headers);

            return PrefabComponent.Util.PrivotecContextHelper.PrivotecContext?.GetInterface<IJsonHelper>()?.DeserializeObjectByString<SoeNewsResponse>(responseString);
        }

        /// <summary>
        /// 构建SOE新闻搜索请求
        /// </summary>
        /// <param name="newsCompanyName">新闻公司名称</param>
        /// <returns>SOE新闻搜索请求</returns>
        public SoeNewsRequest BuildSoeNewsRequest(string newsCompanyName)
        {
            // Requests up to 100 items, sorted by createTime newest first, with an empty time
            // range and empty SearchAfter. Only bizId, createTime, title and type are fetched,
            // which covers what ParseNewsData reads.
            return new SoeNewsRequest
            {
                Size = "100",
                Query = new SoeNewsQuery
                {
                    Type = new[] { "NEWS" },
                    Title = newsCompanyName,
                    CreateTime = new TimeRangeFilter { Start = "", End = "" }
                },
                Sort = new[]
                {
                    new SortConfig { Field = "createTime", Order = "DESC" }
                },
                SearchAfter = new string[0],
                FetchSource = new FetchSourceConfig
                {
                    IncludeFields = new[] { "bizId", "createTime", "title", "type" },
                    ExcludeFields = new string[0]
                }
            };
        }

        /// <summary>
        /// 计算MD5哈希值
        /// </summary>
        /// <param name="input">输入字符串</param>
        /// <returns>MD5哈希值（32位小写）</returns>
        public string ComputeMd5Hash(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                // Null or empty input throws rather than producing a hash of nothing.
                throw new ArgumentException("输入字符串不能为空", nameof(input));
            }

            using var md5 = MD5.Create();
            // Hashes the UTF-8 bytes, so non-ASCII names give a hash that depends on that
            // encoding.
            byte[] inputBytes = Encoding.UTF8.GetBytes(input);
            byte[] hashBytes = md5.ComputeHash(inputBytes);

            // 转换为32位小写十六进制字符串
            return BitConverter.ToString(hashBytes).Replace("-", "").ToLower();
        }
    }
}
