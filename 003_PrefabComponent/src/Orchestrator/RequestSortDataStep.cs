/*
 * Requests one page of a block's securities ranked by a quote field, appends the returned
 * securities to context.Securities and stores the reply under ContextKey, where ParseSortDataStep,
 * given the same config, reads it.
 */
using Privotec.Core;
using PrefabComponent.Interfaces;
using System;
using System.Threading.Tasks;

namespace PrefabComponent.Orchestrator;

/// <summary>
/// Shared by RequestSortDataStep and ParseSortDataStep: both use Field and ContextKey, only the
/// parser uses DataType, and Count defaults to 10.
/// </summary>
public class SortDataConfig
{
    public Block Block { get; set; } // 板块
    public QuoteField Field { get; set; } // 排序字段
    public int Count { get; set; } = 10;
    public SortOrder Order { get; set; } // 排序顺序
    public int StartIndex { get; set; } // 起始索引
    public string ContextKey { get; set; }
    public Type DataType { get; set; }
}

public class RequestSortDataStep(SortDataConfig config) : IProcessStep, IPrefab
{
    private readonly SortDataConfig _config = config;

    // 使用表达式体成员直接获取 PrivotecContext.DataAccessor
    private Privotec.Core.Interfaces.Interface.DataAccess.IDataAccessor? DataAccessor
        => PrefabComponent.Util.PrivotecContextHelper.PrivotecContext?.DataAccessor;

    public async Task<ProcessContext> ExecuteAsync(ProcessContext context)
    {
        // 确保 DataAccessor 可用
        if (DataAccessor == null)
        {
            return context;
        }

        // 创建查询参数
        var param = DataAccessor.ParameterFactory.Sort.Create(
            _config.Block,       // 板块名称
            _config.Field,       // 排序字段
            _config.Order,   // 排序方式
            startIndex: _config.StartIndex,  // 排序起始索引
            count: _config.Count     // 查询数量
        );

        var result = await DataAccessor.RequestSortDataAsync(param);
        // Appending lets several sort requests gather their securities in one list. The same
        // security can then appear more than once, which MergeSecurityStep collapses.
        context.Securities.AddRange(result.securities);

        // 存储结果到上下文
        context.AddSharedData(_config.ContextKey, result);

        // 返回上下文
        return context;
    }

    public void Start() { }

    public void Stop() { }
}
