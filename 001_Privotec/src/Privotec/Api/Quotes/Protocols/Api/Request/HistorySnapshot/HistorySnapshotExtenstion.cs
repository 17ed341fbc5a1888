/*
 * Answers a history snapshot query by splitting the requested quote fields into those
 * DataApiFieldMapper can map to remote index fields and those it cannot. It then queries the data
 * accessor once for all mapped fields of all securities on the snapshot date, and fills a
 * per-security dictionary of quote field to value. QueryHistorySnapshotAsync drives the flow:
 * BuildFuyaoParameters shapes the request and QueryFuyaoDataAsync sends it and sets the reply's
 * error code. ParseFuyaoResponse matches returned indexes back to fields through ParseAttributes
 * and AttributesMatch, and ConvertFuyaoValue types each value.
 */
using Privotec.Api.Quotes.Protocols.Api;
using Privotec.Core;
using Privotec.Core.Interfaces.DataAccess.Business;
using Privotec.Core.Interfaces.Interface.DataAccess;
using Privotec.Core.Interfaces.Model;
using Privotec.Core.Interfaces.Reponse;
using Privotec.Core.Protocols;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Privotec.Api.Quotes.Protocols.Api.Request.HistorySnapshot
{
    /// <summary>
    /// 历史快照扩展类.
    /// </summary>
    internal class HistorySnapshotExtenstion
    {
        private readonly IDataAccessor _dataAccessor;
        public HistorySnapshotExtenstion(IDataAccessor dataAccessor)
        {
            _dataAccessor = dataAccessor;
        }

        /// <summary>
        /// 查询历史快照数据.
        /// </summary>
        /// <param name="parameters">查询参数.</param>
        /// <returns>IReplyData.</returns>
        internal async Task<IHistorySnapshotReplyData> QueryHistorySnapshotAsync(IHistorySnapshotParameters parameters)
        {
            // Both lists are checked before any remote work, so an empty request throws
            // ArgumentException instead of returning an empty reply.
            if (parameters.Securities == null || !parameters.Securities.Any())
            {
                throw new ArgumentException("证券列表不能为空", nameof(parameters.Securities));
            }

            if (parameters.Fields == null || !parameters.Fields.Any())
            {
                throw new ArgumentException("字段列表不能为空", nameof(parameters.Fields));
            }

            // 1. 字段映射和分离
            var mappableQuoteFields = new List<QuoteField>();
            var unmappableQuoteFields = new List<QuoteField>();
            var fieldMappings = new Dictionary<QuoteField, DataApiField>();

            // A field repeated in the request is added to its list twice, while fieldMappings
            // keeps a single entry for it.
            foreach (var quoteField in parameters.Fields)
            {
                var dataApiField = DataApiFieldMapper.MapToDataApiField(quoteField);
                if (dataApiField != null)
                {
                    mappableQuoteFields.Add(quoteField);
                    fieldMappings[quoteField] = dataApiField;
                }
                else
                {
                    unmappableQuoteFields.Add(quoteField);
                }
            }

            // 2. 初始化结果容器
            var result = new Dictionary<Security, IDictionary<QuoteField, object>>();
            // Every requested security gets an inner dictionary up front, so a security with no
            // returned data still appears in the reply.
            foreach (var security in parameters.Securities)
            {
                result[security] = new Dictionary<QuoteField, object>();
            }

            // 3. 创建响应对象
            var replyData = new HistorySnapshotReplyData(result);

            // 4. 查询富耀API数据（仅当有可映射字段时）
            if (mappableQuoteFields.Any())
            {
                // Distinct collapses quote fields that map to the same remote field into one
                // requested index. For example, two quote fields both mapping to one DataApiField
                // produce a single index, and ParseFuyaoResponse later writes its value under
                // both.
                var dataApiFields = fieldMappings.Values.Distinct().ToList();
                var fuyaoData = await QueryFuyaoDataAsync(
                    parameters.Securities.ToList(),
                    dataApiFields,
                    mappableQuoteFields,
                    parameters.SnapshotDate,
                    parameters.SourceId,
                    replyData);

                // A null result means the invocation itself failed. The reply then carries
                // ErrorCode Custom and empty per-security dictionaries, and step 6 is skipped, so
                // unmappable fields get no null entries either.
                if (fuyaoData == null)
                {
                    return replyData;
                }
                // 5. 将查询结果添加到字典中
                foreach (var securityData in fuyaoData)
                {
                    var security = securityData.Key;
                    foreach (var fieldData in securityData.Value)
                    {
                        // Only fields whose index was matched in the response are written. A
                        // mappable field with no returned value is absent from the security's
                        // dictionary, whereas an unmappable field gets an explicit null below.
                        result[security][fieldData.Key] = fieldData.Value;
                    }
                }
            }

            // 6. 为不可映射字段设置null值
            foreach (var security in parameters.Securities)
            {
                foreach (var unmappableField in unmappableQuoteFields)
                {
                    if (!result[security].ContainsKey(unmappableField))
                    {
                        result[security][unmappableField] = null;
                    }
                }
            }
            return replyData;
        }

        private async Task<IDictionary<Security, IDictionary<QuoteField, object>>>
            QueryFuyaoDataAsync(IList<Security> securities, IList<DataApiField> dataApiFields,
            IList<QuoteField> requestedQuoteFields, DateTime snapshotDate, string sourceId, IBusinessResponse response)
        {
            // 构建富耀API查询参数
            var fuyaoParams = BuildFuyaoParameters(securities, dataApiFields, snapshotDate);

            // 调用富耀API
            var dict = new Dictionary<string, string>() { { "Source-Id", sourceId } };
            // The only header is Source-Id, carrying the request's SourceId.
            var result = await _dataAccessor.QueryFuyaoSpecificDataAsync(fuyaoParams, null, dict);
            // There are two failure levels. A failed invocation returns null with ErrorCode
            // Custom. A completed call copies the service's own ErrorCode to the reply and still
            // goes to parsing, where a non-success code yields only empty dictionaries.
            if (result.InvokeCode != Core.Interfaces.DataAccess.Business.ResultCode.Success)
            {
                response.ErrorCode = BussinessResponseCode.Custom;
                return null;
            }

            response.ErrorCode = result.Value.ErrorCode;
            // 解析富耀API响应
            return ParseFuyaoResponse(result.Value, securities, dataApiFields, requestedQuoteFields);
        }

        private IQueryFuyaoSpecificParameters BuildFuyaoParameters(
            IList<Security> securities, IList<DataApiField> dataApiFields, DateTime snapshotDate)
        {
            var factory = _dataAccessor.ParameterFactory;
            var fuyaoBuilders = factory.FuyaoBuilders;
            var builders = factory.Builders;

            // 构建代码选择器
            var codeSelectors = builders.CreateSpecificCodeSelectors()
                .IncludeCodes(securities.ToList())
                .Build();

            // 构建指标列表
            var indexes = new List<SpecificIndexes>();
            // Each distinct DataApiField becomes one index with the same DAY_1 time type and the
            // snapshot date as a Unix timestamp string, so all fields are read for the same day.
            foreach (var dataApiField in dataApiFields)
            {
                var indexBuilder = builders.CreateSpecificIndexes()
                    .TimeType("DAY_1")
                    .TimeStamp(PrivotecHelperEx.DateTimeToUnixTimeStamp(snapshotDate).ToString());

                // 添加默认属性
                if (dataApiField.DefaultAttributes != null && dataApiField.DefaultAttributes.Any())
                {
                    // Fields without DefaultAttributes send no attributes. ParseFuyaoResponse
                    // relies on this when it matches an attribute-free response index only to such
                    // a field.
                    var attributes = new Dictionary<string, object>();
                    foreach (var attr in dataApiField.DefaultAttributes)
                    {
                        attributes[attr.Key] = attr.Value;
                    }
                    indexBuilder.Attributes(attributes);
                }

                // Build takes the field's IndexId, the key ParseFuyaoResponse compares first when
                // mapping response indexes back.
                indexes.Add(indexBuilder.Build(dataApiField.IndexId));
            }

            return new RequestSpecificDataModel()
            {
                CodeSelectors = codeSelectors,
                Indexes = indexes
            };
        }

        private IDictionary<Security, IDictionary<QuoteField, object>> ParseFuyaoResponse(
            IFuyaoSpecificDataResponse response,IList<Security> securities,
            IList<DataApiField> dataApiFields, IList<QuoteField> requestedQuoteFields)
        {
            // A fresh dictionary for each security; a failed or empty response returns these empty
            // dictionaries.
            var result = new Dictionary<Security, IDictionary<QuoteField, object>>();

            // 初始化结果容器
            foreach (var security in securities)
            {
                result[security] = new Dictionary<QuoteField, object>();
            }

            // 解析富耀API的实际响应数据
            if (response != null && response.ErrorCode == BussinessResponseCode.Success)
            {
                var responseData = response.Data;

                // Values refer to index metadata by position (Idx), so without both data and
                // indexes nothing can be resolved.
                if (responseData?.Data is { Count: > 0 } && responseData.Indexes is { Count: > 0 })
                {
                    // 建立索引映射：只匹配同时满足indexId和attribute的指标
                    var indexMapping = new Dictionary<int, DataApiField>();

                    // indexMapping maps a response index position to the first field in
                    // dataApiFields with the same IndexId and compatible attributes. Example:
                    // requested field F has IndexId X and DefaultAttributes {k:"a"}, and the
                    // response indexes are [X with {k:"a"}, X with {k:"b"}]. Position 0 maps to F;
                    // position 1 stays unmapped, so its values are dropped.
                    for (int idx = 0; idx < responseData.Indexes.Count; idx++)
                    {
                        var metaIndex = responseData.Indexes[idx];

                        // 查找匹配该索引的DataApiField（必须同时匹配indexId和attribute）
                        DataApiField matchingField = null;
                        foreach (var field in dataApiFields)
                        {
                            if (field.IndexId != metaIndex.IndexId)
                            {
                                continue; // 首先匹配indexId
                            }
                            // 然后检查attribute
                            var responseAttributes = ParseAttributes(metaIndex.Attribute);

                            // 匹配逻辑：
                            // 1. 如果field有DefaultAttributes，必须响应中也有匹配的attribute
                            // 2. 如果field没有DefaultAttributes，响应中attribute应为空或为null
                            if (field.DefaultAttributes != null && field.DefaultAttributes.Any())
                            {
                                // field需要特定attribute，检查响应中是否有匹配的attribute
                                if (AttributesMatch(field.DefaultAttributes, responseAttributes))
                                {
                                    matchingField = field;
                                    break;
                                }
                            }
                            else
                            {
                                // field不需要attribute，响应中attribute应为空
                                if (responseAttributes == null || responseAttributes.Count == 0)
                                {
                                    matchingField = field;
                                    break;
                                }
                            }
                            // 如果attribute不匹配，继续查找下一个field
                        }

                        if (matchingField != null)
                        {
                            indexMapping[idx] = matchingField;
                        }
                    }

                    // 处理每个证券的响应数据
                    foreach (var securityData in responseData.Data)
                    {
                        // Entries without a code are skipped; the code is turned into a Security
                        // and used as the key into result.
                        var securityCode = securityData.Code;
                        if (string.IsNullOrEmpty(securityCode))
                            continue;

                        var security = Security.FromString(securityCode);

                        if (securityData.Data != null)
                        {
                            foreach (var valueData in securityData.Data)
                            {
                                // 根据索引映射找到对应的指标
                                if (indexMapping.TryGetValue(valueData.Idx, out var matchingField))
                                {
                                    // The same Idx selects both the mapped field and the metadata
                                    // whose ValueType drives conversion.
                                    var metaIndex = responseData.Indexes[valueData.Idx];
                                    var convertedValue = ConvertFuyaoValue(valueData.Value, metaIndex);
                                    // 映射回QuoteField（始终进行，与字段是否被请求无关）
                                    var mappedQuoteField = DataApiFieldMapper.MapToQuoteField(matchingField);
                                    if (mappedQuoteField != null && requestedQuoteFields.Contains(mappedQuoteField))
                                    {
                                        result[security][mappedQuoteField] = convertedValue;
                                    }
                                    // The same value is also stored under every requested quote
                                    // field that maps to this remote field.
                                    foreach (var requestedField in requestedQuoteFields)
                                    {
                                        // Example: quote fields Q1 and Q2 both map to D. If
                                        // MapToQuoteField(D) returns Q1, the write above stores
                                        // the value under Q1, and this loop stores it under Q1
                                        // again and under Q2.
                                        if (Equals(DataApiFieldMapper.MapToDataApiField(requestedField), matchingField))
                                        {
                                            result[security][requestedField] = convertedValue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        private Dictionary<string, string> ParseAttributes(object attributeObj)
        {
            // Never returns null; a null or unrecognized attribute object yields an empty
            // dictionary, which counts as having no attributes.
            var result = new Dictionary<string, string>();

            if (attributeObj == null)
                return result;

            // 尝试解析JSON对象
            if (attributeObj is JsonElement jsonElement)
            {
                // Only a JSON object contributes entries. JsonElement.ToString gives a string's
                // content without quotes and other kinds as raw JSON text, so a numeric 1 becomes
                // "1".
                if (jsonElement.ValueKind == JsonValueKind.Object)
                {
                    foreach (var property in jsonElement.EnumerateObject())
                    {
                        result[property.Name] =property.Value.ToString();
                    }
                }
            }
            else if (attributeObj is Dictionary<string, object> dict)
            {
                foreach (var kvp in dict)
                {
                    result[kvp.Key] = kvp.Value?.ToString() ?? "";
                }
            }
            else if (attributeObj is Dictionary<string, string> stringDict)
            {
                // A string dictionary is returned as the same instance.
                return stringDict;
            }

            return result;
        }

        /// <summary>
        /// Matching is a subset test: each expected key must exist in actual with an equal string
        /// value, and extra keys in actual are allowed. Example: expected {k:"a"} matches actual
        /// {k:"a", m:"b"} but not {k:"b"}.
        /// </summary>
        private bool AttributesMatch(Dictionary<string, string> expected, Dictionary<string, string> actual)
        {
            // With no expectations, only an attribute-free actual matches.
            if (expected == null || expected.Count == 0)
            {
                return actual == null || actual.Count == 0;
            }

            if (actual == null)
            {
                return false;
            }

            // 检查expected中的所有键值对是否在actual中存在且值相等
            foreach (var kvp in expected)
            {
                // This is an exact string comparison, so "1" and "1.0" differ.
                if (!actual.TryGetValue(kvp.Key, out var value) || value != kvp.Value)
                {
                    return false;
                }
            }

            return true;
        }

        private object ConvertFuyaoValue(string value, ResponseSpecificMetaIndex metaIndex)
        {
            // An empty or missing value becomes null rather than NaN, so an absent value and an
            // unparseable one stay distinct.
            if (string.IsNullOrEmpty(value))
                return null;

            // 根据valueType进行类型转换
            switch (metaIndex.ValueType)
            {
                case "BIG_DECIMAL":
                    // Parsed with the current culture's number format into a double; for example
                    // "12.50" becomes 12.5.
                    if (double.TryParse(value, out var doubleValue))
                        return doubleValue;
                    break;
                case "BIG_INT":
                    // BIG_INT is parsed as a 64-bit integer, so a value beyond long range fails to
                    // parse and comes back as double.NaN.
                    if (long.TryParse(value, out var intValue))
                        return intValue;
                    break;
                // Any other ValueType, including null, keeps the raw string.
                default:
                    return value;
            }
            // Reached only when a numeric parse fails; for example a BIG_DECIMAL value "abc" comes
            // back as double.NaN.
            return double.NaN;
        }
    }
}
