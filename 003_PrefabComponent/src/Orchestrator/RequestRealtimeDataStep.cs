/*
 * Requests realtime quotes for a list of securities through the data accessor of the global
 * PrivotecContext and stores the reply in the shared data under the config's ContextKey. With the
 * key "NameResult", this is the reply DataParsingStep reads. Without an accessor or securities,
 * the step returns the context unchanged.
 */
using Privotec.Core;
using PrefabComponent.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PrefabComponent.Orchestrator;

public class QuoteInfo
{
    public QuoteField Field { get; set; } // 具体行情字段类型
    public Type DataType { get; set; }    // 字段的数据类型
}

public class RealtimeDataConfig
{
    // 通过 List 来存储多个证券
    public List<Security> Securities { get; set; }
    public string ContextKey { get; set; }
    /// <summary>
    /// When set, the context's securities are used and Securities here is ignored.
    /// </summary>
    public bool UseContextSecurities { get; set; }

    // 使用 List<QuoteInfo> 来支持多个字段
    public List<QuoteInfo> Fields { get; set; } = new();
}

public class RequestRealtimeDataStep(RealtimeDataConfig config) : IProcessStep, IPrefab
{
    private readonly RealtimeDataConfig _config = config;

    // 使用表达式体成员直接获取 PrivotecContext.DataAccessor
    private Privotec.Core.Interfaces.Interface.DataAccess.IDataAccessor? DataAccessor
        => PrefabComponent.Util.PrivotecContextHelper.PrivotecContext?.DataAccessor;

    public async Task<ProcessContext> ExecuteAsync(ProcessContext context)
    {
        // The accessor is looked up afresh on each access, so the step does nothing until a
        // context with an accessor exists.
        if (DataAccessor == null)
        {
            return context;
        }

        // 获取所有证券
        var securities = _config.UseContextSecurities ? context.Securities : _config.Securities;

        if (securities == null || securities.Count == 0)
        {
            Console.WriteLine("No securities found in the context.");
            return context;
        }

        // 获取所有行情字段
        var quoteFields = _config.Fields.Select(x => x.Field).ToList();

        // 创建请求参数
        var parameter = DataAccessor.ParameterFactory.Realtime.Create(securities, quoteFields);
        var result = await DataAccessor.RequestRealtimeDataAsync(parameter);

        // 将结果存储到上下文
        context.AddSharedData(_config.ContextKey, result);
        return context;
    }

    public void Start() { }

    public void Stop() { }
}
