/*
 * Turns a list found in DynamicParsedData into new target objects stored in the shared data.
 * ExecuteAsync reads List<TSource> under the source key, MapData builds one TTarget per item and
 * applies each mapping whose condition passes, and SetPropertyValue writes the selected value
 * along a dot-separated property path. If no such list is found, nothing is stored.
 */
using PrefabComponent.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Reflection;
using System.Reflection.PortableExecutable;
using System.Threading.Tasks;

namespace PrefabComponent.Orchestrator;

public class MappingConfig<TSource, TTarget>
{
    public string TargetPropertyPath { get; set; }

    // 获取属性值的委托，接收 TSource，返回 object
    public Func<TSource, object> ValueSelector { get; set; }

    // 条件判断，类似于 if
    public Func<TSource, bool> Condition { get; set; } = _ => true;
}

public class MappingDataStep<TSource, TTarget>(List<MappingConfig<TSource, TTarget>> mappings, string sourceKey, string targetKey) : IProcessStep, IPrefab
{
    private readonly List<MappingConfig<TSource, TTarget>> _mappings = mappings;
    private string _sourceKey = sourceKey;
    private readonly string _targetKey = targetKey;

    /// <summary>
    /// Changes which DynamicParsedData key later runs read from.
    /// </summary>
    public void SetSourceKey(string sourceKey)
    {
        _sourceKey = sourceKey;
    }

    public async Task<ProcessContext> ExecuteAsync(ProcessContext context)
    {
        var sourceData = context.DynamicParsedData.GetData<List<TSource>>(_sourceKey);
        var result = new List<TTarget>();

        if (sourceData != null)
        {
            MapData(result, sourceData);
            context.AddSharedData(_targetKey, result);
        }

        return await Task.FromResult(context);
    }

    private void MapData(List<TTarget> targetList, List<TSource> sourceData)
    {
        foreach (var source in sourceData)
        {
            // TTarget needs a public parameterless constructor. Each source item, even a null one
            // or one that no mapping matches, yields a target, so the two lists line up one to
            // one.
            var target = Activator.CreateInstance<TTarget>();

            // 遍历每个映射配置
            foreach (var mapping in _mappings)
            {
                // 将映射逻辑封装在 if 中
                if (source != null && (mapping.Condition == null || mapping.Condition(source)))
                {
                    SetPropertyValue(target, mapping.TargetPropertyPath, mapping.ValueSelector(source));
                }
            }
            targetList.Add(target);
        }
    }

    private void SetPropertyValue(object target, string propertyPath, object value)
    {
        var properties = propertyPath.Split('.');
        var currentObject = target;

        // All segments but the last are read as values, e.g. "Quote.Price" reads Quote from the
        // target and then sets Price on it; a missing property or a null step ends the call
        // silently.
        for (int i = 0; i < properties.Length - 1; i++)
        {
            var propertyInfo = currentObject.GetType().GetProperty(properties[i]);
            if (propertyInfo == null) return;
            currentObject = propertyInfo.GetValue(currentObject);
            if (currentObject == null) return;
        }

        var finalProperty = currentObject.GetType().GetProperty(properties[^1]);
        if (finalProperty != null && finalProperty.CanWrite)
        {
            // A Nullable<T> property is converted to T, so a decimal? property receives
            // Convert.ChangeType(value, typeof(decimal)).
            finalProperty.SetValue(currentObject, Convert.ChangeType(value, Nullable.GetUnderlyingType(finalProperty.PropertyType) ?? finalProperty.PropertyType));
        }
    }

    public void Start() { }
    public void Stop() { }
}
