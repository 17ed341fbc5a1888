/*
 * Pulls one field from a sort reply into a list of SortData. The reply is read from the shared
 * data under the config's ContextKey, and the list is written to DynamicParsedData under the same
 * key, where a MappingDataStep<SortData, ...> with that source key can read it. An optional
 * delegate then continues with the context.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Privotec.Core;
using PrefabComponent.Interfaces;

namespace PrefabComponent.Orchestrator;

public class SortData
{
    // 存储证券信息
    public Security Security { get; set; }

    public Type DataType { get; set; }  // 用来存储字段的数据类型，如 long、decimal 等

    public object FieldData { get; set; }  // 用来存储各种字段数据
}

public class ParseSortDataStep(SortDataConfig config, Func<ProcessContext, Task<ProcessContext>> parsingAction = null) : IProcessStep, IPrefab
{
    private readonly SortDataConfig _config = config;
    private readonly Func<ProcessContext, Task<ProcessContext>> _parsingAction = parsingAction;

    /// <summary>
    /// Errors are always logged; they skip the delegate and return the input context. A missing
    /// delegate also just returns the context.
    /// </summary>
    public async Task<ProcessContext> ExecuteAsync(ProcessContext context)
    {
        try
        {
            ParseSortData(context);
            Console.WriteLine("Sort data parsing completed successfully.");
            if (_parsingAction is not null)
            {
                return await _parsingAction(context);
            }
        }
        catch (Exception ex)
        {
            PrefabComponent.Util.Tools.PrefabTools.PrefabLogger?.Error($"Sort data parsing error: {ex}");
        }

        return context;
    }

    private void ParseSortData(ProcessContext context)
    {
        var sortData = context.GetSharedData<Privotec.Core.Interfaces.Interface.Reponse.ISortMarketReplyData>(_config.ContextKey);
        // Without an "intraday" entry the step returns before writing, so any list stored earlier
        // under the key stays in place.
        if (sortData?.Data == null ||
            !sortData.Data.TryGetValue("intraday", out var fieldDict))
        {
            return;
        }

        var sortResults = new List<SortData>();

        // 遍历每个证券
        foreach (var security in sortData.securities)
        {
            // Walking the reply's own securities keeps the sort ranking. A security with no value
            // for the field, or a null converted value, is left out, and later positions close up.
            if (fieldDict.TryGetValue(security, out var fieldDataDict) &&
                fieldDataDict.TryGetValue(_config.Field, out var fieldValue))
            {
                // 转换数据类型并构建排序数据对象
                var convertedValue = ConvertToType(fieldValue, _config.DataType);

                if (convertedValue != null)
                {
                    var sortEntry = new SortData
                    {
                        Security = security,
                        DataType = _config.DataType,  // 存储字段的类型
                        FieldData = convertedValue    // 存储字段数据
                    };
                    sortResults.Add(sortEntry);
                }
            }
        }

        // 保存解析后的排序数据到动态数据项
        context.DynamicParsedData.SetData(_config.ContextKey, sortResults);
    }


    private object ConvertToType(object input, Type targetType)
    {
        if (input == null || targetType == null)
        {
            return null;
        }

        // A value Convert.ChangeType cannot handle throws, which discards the partly built list
        // before it is stored.
        return Convert.ChangeType(input, targetType);
    }

    public void Start() { }

    public void Stop() { }
}
