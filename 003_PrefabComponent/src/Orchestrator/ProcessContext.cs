/*
 * Holds the state shared by pipeline steps: parsed business data, a string-keyed dictionary of
 * arbitrary objects, and a security list. AddSharedData turns repeated writes to one key into a
 * List<object>. GetSharedData returns a value only when it matches the requested type.
 * ProcessEventArgs bundles a context with the type of the next step.
 */
using System;
using System.Collections.Generic;
using PrefabComponent.AIStock.LimitUpLadder.Models;
using PrefabComponent.AIStock.LimitUpLadder.Models.Entities;
using PrefabComponent.Orchestrator;

namespace PrefabComponent.Orchestrator
{
    public class ProcessContext
    {
        // 存储动态解析的业务数据键值对
        public DynamicDataItem DynamicParsedData { get; set; } = new DynamicDataItem();

        // 共享数据字典
        public Dictionary<string, object> SharedData { get; set; } = new Dictionary<string, object>();

        // 股票列表
        public List<Privotec.Core.Security> Securities { get; set; } = new List<Privotec.Core.Security>();

        // 添加共享数据的方法
        public void AddSharedData(string key, object value)
        {
            // Writing a key more than once keeps every value. The first write stores the value
            // itself, the second replaces it with a List<object> of the old and new values, and
            // later writes append. Example: "a", then "b", then "c" leaves
            // List<object>{"a","b","c"}.
            if (SharedData.ContainsKey(key))
            {
                // 如果已经存在的值是一个列表，将新值追加到这个列表中，否则将原值与新值合并为列表
                if (SharedData[key] is List<object> sharedlist)
                {
                    sharedlist.Add(value);
                }
                else
                {
                    // An existing list of any other element type is not appended to. It becomes
                    // the first element of a new List<object>.
                    SharedData[key] = new List<object>() { SharedData[key], value };
                }
            }
            else
            {
                SharedData[key] = value;
            }
        }

        // 获取共享数据的方法
        public T GetSharedData<T>(string key)
        {
            if (SharedData.TryGetValue(key, out var value))
            {
                // Returns default both for a missing key and for a type mismatch. After a key has
                // been merged into a List<object>, GetSharedData<string> on that key yields null
                // rather than either string.
                if (value is T specificValue)
                {
                    return specificValue;
                }
            }
            return default;  // 如果不存在或类型不匹配返回默认值
        }

        public override string ToString()
        {
            return $"DynamicParsedData Count: {DynamicParsedData.Count}, SharedData Keys: {string.Join(", ", SharedData.Keys)}";
        }
    }

    public class ProcessEventArgs:  EventArgs
    {
        public ProcessContext Context { get; }
        public Type NextStepType { get; }

        public ProcessEventArgs(ProcessContext context, Type nextStepType)
        {
            Context = context;
            NextStepType = nextStepType;
        }
    }
}
