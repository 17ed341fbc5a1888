/*
 * Builds one DynamicDataItem per security from replies already in the shared data, then hands the
 * context to a supplied delegate. ParseData reads the "Securities" list and, for each field
 * config, takes the value from the realtime reply under "NameResult" or the sort reply under
 * "RiseResult". It converts the value and stores it under the config's DataItemId, so the request
 * steps must store those replies first.
 */
using Privotec.Core;
using Privotec.Core.Interfaces;
using Privotec.Core.Interfaces.Interface.Models;
using Privotec.Core.Interfaces.Interface.Reponse;
using Privotec.Core.Interfaces.Reponse;
using PrefabComponent.AIStock.LimitUpLadder.Models.Entities;
using PrefabComponent.Interfaces;
using PrefabComponent.Util.Tools;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrefabComponent.Orchestrator;

public class DataParsingStep(DataParsingConfig config, Func<ProcessContext, Task<ProcessContext>> parsingAction) : IProcessStep, IPrefab
{
    private readonly DataParsingConfig _config = config;
    private readonly Func<ProcessContext, Task<ProcessContext>> _parsingAction = parsingAction;

    /// <summary>
    /// The delegate is awaited inside the try, so its failures are caught too. On any error the
    /// input context is returned, the delegate is skipped after a parsing failure, and items
    /// already written for earlier securities stay in place. Logging depends on ShouldLogErrors.
    /// </summary>
    public async Task<ProcessContext> ExecuteAsync(ProcessContext context)
    {
        try
        {
            ParseData(context);
            Console.WriteLine("Data parsing completed successfully.");
            return await _parsingAction(context);
        }
        catch (Exception ex)
        {
            if (_config.ShouldLogErrors)
            {
                PrefabTools.PrefabLogger?.Error($"Data parsing error: {ex}");
            }

            return context;
        }
    }

    private void ParseData(ProcessContext context)
    {
        var securities = context.GetSharedData<List<Security>>("Securities");;
        // With no list, ExecuteAsync still reports success and runs the delegate.
        if (securities == null) return;

        foreach (var security in securities)
        {
            // Each security gets its own item, stored in DynamicParsedData under the security's
            // text, so the values of one security do not overwrite those of another.
            var parsedData = new DynamicDataItem();
            context.DynamicParsedData.SetData(security.ToString(), parsedData);
            parsedData.SetData("Extension", security.ToString());

            foreach (var fieldConfig in _config.FieldConfigs)
            {
                object? value = null;
                // A source other than Realtime or Sort matches no case, so that field is skipped.
                switch (fieldConfig.Source)
                {
                    case DataSource.Realtime:
                        value = GetRealtimeData(context, security, fieldConfig.Field, fieldConfig.DataType);
                        break;
                    case DataSource.Sort:
                        value = GetSortData(context, security, fieldConfig.Field, fieldConfig.DataType);
                        break;
                }
                // A missing or null field stores nothing under that DataItemId.
                if (value != null)
                {
                    parsedData.SetData(fieldConfig.DataItemId, value);
                }
            }
        }
    }

    private object? GetRealtimeData(ProcessContext context, Security security, QuoteField field, Type targetType)
    {
        var realtimeData = context.GetSharedData<IRealtimeReplyData>("NameResult");
        // The reply is indexed first by security, then by quote field; a miss at either level
        // yields null.
        if (realtimeData?.Data is { } dataDic &&
            dataDic.TryGetValue(security, out var fieldData) &&
            fieldData.TryGetValue(field, out var fieldValue))
        {
            return ConvertToType(fieldValue, targetType);
        }
        return null;
    }

    private object? GetSortData(ProcessContext context, Security security, QuoteField field, Type targetType)
    {
        var sortData = context.GetSharedData<ISortMarketReplyData>("RiseResult");
        // Only the "intraday" entry of the sort reply is read, and the QuoteField is cast to the
        // reply's Field key type.
        if (sortData?.Data != null &&
            sortData.Data.TryGetValue("intraday", out var fieldDict) &&
            fieldDict.TryGetValue(security, out var fieldDataDict) &&
            fieldDataDict.TryGetValue((Field)field, out var fieldValue))
        {
            return ConvertToType(fieldValue, targetType);
        }
        return null;
    }

    private object? ConvertToType(object? input, Type targetType)
    {
        if (input == null || targetType == null) return null;
        // Convert.ChangeType turns a boxed double 12.5 into 12.5m for decimal. A value it cannot
        // convert throws, which ends ParseData and lands in ExecuteAsync's catch.
        return Convert.ChangeType(input, targetType);
    }

    public void Start() { }

    public void Stop() { }
}
